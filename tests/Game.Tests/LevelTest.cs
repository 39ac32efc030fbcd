using System;
using EscapeEngine;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Builds a level scene as its file would hold it: "UI Root" with the UI camera, and an
    /// inactive "Level" panel whose first child is the level's StartLevelInitializerObject. Tests
    /// add locations and objects, then Play() activates the level: the initializer wakes first,
    /// then every object in hierarchy order, and a frame runs Start.
    /// </summary>
    public abstract class LevelTest : GameTest
    {
        protected readonly GameObject uiRoot;
        protected readonly GameObject level;

        protected LevelTest()
        {
            uiRoot = UiRoot();
            level = Make("Level", uiRoot.transform, typeof(UIPanel));
            level.SetActive(false);
            Make("Initializer", level.transform, typeof(StartLevelInitializerObject));
        }

        protected T Location<T>(string name, Transform parent = null, bool isRoot = false, bool isPopup = false) where T : Location
        {
            T location = Make(name, parent ?? level.transform).AddComponent<T>();
            Set(location, "isRoot", isRoot);
            return Set(location, "isPopup", isPopup);
        }

        /// <summary>
        /// A 100 x 100 sprite with its collider and a GameplayObject at (x, y) in its location.
        /// </summary>
        protected static GameplayObject Piece(string name, Component location, float x = 0f, float y = 0f, params GameplayOperation[] operations)
        {
            GameObject go = Make(name, location.transform, typeof(UISprite));
            go.transform.localPosition = new Vector3(x, y, 0f);
            go.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 0f);
            GameplayObject piece = go.AddComponent<GameplayObject>();
            return Set(piece, "operationsList", new System.Collections.Generic.List<GameplayOperation>(operations));
        }

        protected static GameplayOperation Op(GameplayEvent gameEvent, GameplayAction action, bool onlyOnce = false, InventoryObject withItem = null, GameplayObject withObject = null)
        {
            GameplayOperation operation = new GameplayOperation();
            Set(operation, "gameEvent", gameEvent);
            Set(operation, "gameAction", action);
            Set(operation, "onlyOnce", onlyOnce);
            Set(operation, "holdingInventoryObject", withItem);
            return Set(operation, "holdingGameplayObject", withObject);
        }

        /// <summary>
        /// An action asset with its serialized fields set.
        /// </summary>
        protected static T Act<T>(Action<T> setup = null) where T : GameplayAction
        {
            T action = ScriptableObject.CreateInstance<T>();
            if (setup != null)
            {
                setup(action);
            }
            return action;
        }

        protected void Play()
        {
            level.SetActive(true);
            Host.Frame();
        }

        /// <summary>
        /// What NGUI sends to the object a finger taps.
        /// </summary>
        protected static void Tap(Component target)
        {
            target.gameObject.SendMessage("OnClick");
        }
    }
}
