using System;
using System.Collections;
using System.IO;
using System.Reflection;
using EscapeEngine;
using EscapeEngine.Math;
using EscapeEngine.Minigame.WinRules.StateRule;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities.GOID;
using Xunit;
using Object = UnityEngine.Object;
using Puzzle = EscapeEngine.Minigame.Minigame;

namespace Game.Tests
{
    /// <summary>
    /// Level2 as its scene file holds it, IDs included: a box whose tap moves a lamp, takes a key,
    /// removes some junk (each once), uses up a coin and turns the knob of an unsolved dial; a
    /// solved puzzle.
    /// </summary>
    public class SaveTests : LevelTest
    {
        private GameplayObject box;
        private GameplayObject lamp;
        private GameplayObject junk;
        private GameplayObject knob;
        private InventoryObject key;
        private InventoryObject coin;
        private Puzzle puzzle;

        public SaveTests()
        {
            Build(level.transform);
        }

        /// <summary>
        /// The object's ID as the scene's UniqueGOIDManager holds it.
        /// </summary>
        private static T Id<T>(T obj, int id) where T : Object
        {
            Type entry = typeof(UniqueGOIDManager).GetNestedType("IDContainder", BindingFlags.NonPublic);
            object e = Activator.CreateInstance(entry);
            entry.GetField("ID").SetValue(e, id);
            entry.GetField("Object").SetValue(e, obj is Component ? (obj as Component).gameObject : (Object)obj);
            Get<IList>(UniqueGOIDManager.Instance, "idIDContainderList").Add(e);
            return obj;
        }

        private Puzzle Minigame(string name, Transform at, int id, GameplayObject[] piece)
        {
            Puzzle game = Id(Location<Puzzle>(name, at), id);
            piece[0] = Id(Piece(name + "Piece", game, 0, 0), id + 1);
            StateRule rule = ScriptableObject.CreateInstance<StateRule>();
            rule.StateBlocks = new[] { new StateBlock { gameplayObject = piece[0], isVisible = false } };
            return Set(game, "_winRule", rule);
        }

        private void Build(Transform at)
        {
            GameLocation room = Location<GameLocation>("Room", at, true);
            lamp = Id(Piece("Lamp", room, 100), 1);
            junk = Id(Piece("Junk", room, 200), 2);
            Transform items = Make("Inventory", at).transform;
            key = Id(Make("Key", items, typeof(UISprite), typeof(InventoryObject)).GetComponent<InventoryObject>(), 3);
            coin = Id(Make("Coin", items, typeof(UISprite), typeof(InventoryObject)).GetComponent<InventoryObject>(), 5);
            GameplayObject[] piece = new GameplayObject[1];
            puzzle = Minigame("Puzzle", at, 10, piece);
            Minigame("Dial", at, 20, piece);
            knob = piece[0];
            box = Id(Piece("Box", room, 0, 0,
                Op(GameplayEvent.SimpleClick, Id(Act<ChangeGameplayObjectPositionByAction>(a => { a.ActionObject = lamp; a.Position = new Vector2i(50, 0); }), 31), true),
                Op(GameplayEvent.SimpleClick, Id(Act<AddObjectToInventory>(a => a.ActionObject = key), 32), true),
                Op(GameplayEvent.SimpleClick, Id(Act<RemoveAction>(a => a.ActionObject = junk), 33), true),
                Op(GameplayEvent.SimpleClick, Id(Act<RemoveObjectFromInventory>(a => a.ActionObject = coin), 35), true),
                Op(GameplayEvent.SimpleClick, Id(Act<ChangeGameplayObjectPositionByAction>(a => { a.ActionObject = knob; a.Position = new Vector2i(30, 0); }), 34))), 4);
        }

        /// <summary>
        /// The level entered as the level select does, with Level1 and Level2 in the given states,
        /// then played: the app paused once, the box tapped and the puzzle solved.
        /// </summary>
        private void Enter(LevelState first, LevelState second, int levelIndex)
        {
            PackConfigManager.Instance.GetPackByIndex(0).GetLevelByIndex(0).CurrentLevelState = first;
            PackConfigManager.Instance.GetPackByIndex(0).GetLevelByIndex(1).CurrentLevelState = second;
            PackConfigManager.Instance.ActualPackIndex = 0;
            PackConfigManager.Instance.ActualLevelIndex = levelIndex;
            Play();
            Host.Broadcast("OnApplicationPause", true);
            Tap(box);
            Set(puzzle, "_isWin", true);
            Host.Frame();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ALevelSavedWhenTheAppPausesOrQuitsComesBackAsSavedWhenItStartsAgain(bool pause)
        {
            Enter(LevelState.Level_Complete, LevelState.Level_Open, 1);
            if (pause)
            {
                Host.Broadcast("OnApplicationPause", true);
            }
            else
            {
                Application.Quit();
            }

            SceneManager.sceneLoaded += (scene, mode) =>
            {
                GameObject level2 = Make("Level", UiRoot().transform);
                level2.SetActive(false);
                Make("Initializer", level2.transform, typeof(StartLevelInitializerObject));
                Build(level2.transform);
                level2.SetActive(true);
            };
            SceneManager.LoadScene("Level2");
            Host.Frame();
            Host.Frame();

            Assert.Equal(150, lamp.Position.x);
            Assert.Equal(0, knob.Position.x);
            Assert.Single(box.OperationsList);
            Assert.True(junk == null);
            Assert.Equal(new[] { key }, Inventory.Instance.AddedInventoryObjects);
            Assert.False(coin.IsVisible);
            Assert.True(puzzle.IsWin);
        }

        [Theory]
        [InlineData(LevelState.Level_Complete, LevelState.Level_Open, false)]
        [InlineData(LevelState.Level_Open, LevelState.Level_Close, true)]
        public void OnlyTheLastOpenedLevelIsSavedAndWinningItRemovesItsSave(LevelState first, LevelState second, bool saved)
        {
            Enter(first, second, 0);
            Host.Broadcast("OnApplicationPause", true);
            Assert.Equal(saved, Directory.Exists(Path.Combine(DataFolder, "SavedData/GameplayObjects")));

            Tap(Piece("Door", box.GetComponentInParent<GameLocation>(), 300, 0, Op(GameplayEvent.SimpleClick, Act<LoadLevelAction>(a => a.LevelName = "[Next Level]"))));

            Assert.False(Directory.Exists(Path.Combine(DataFolder, "SavedData/GameplayObjects")));
        }
    }
}
