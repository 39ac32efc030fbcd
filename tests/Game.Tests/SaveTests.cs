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
    /// solved popup puzzle, still closed; a lever whose rule has no objects.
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
            Set(puzzle, "isPopup", true).gameObject.SetActive(false);
            Minigame("Dial", at, 20, piece);
            knob = piece[0];
            Set(Id(Location<Puzzle>("Lever", at), 40), "_winRule", ScriptableObject.CreateInstance<EscapeEngine.Minigame.WinRule>());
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

        /// <summary>
        /// Saved in Level2, then Level2 entered again, or Level9 (its pack's last opened level), or
        /// the secret room from Level2's items panel, and the puzzle opened.
        /// </summary>
        [Theory]
        [InlineData(true, 0, 1, "Level2", true)]
        [InlineData(false, 0, 1, "Level2", true)]
        [InlineData(true, 1, 0, "Level9", false)]
        [InlineData(true, 0, 1, "SecretRoom", false)]
        public void ALevelSavedWhenTheAppPausesOrQuitsComesBackAsSavedOnlyInThatLevel(bool pause, int pack, int levelIndex, string scene, bool restored)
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
            PackConfigManager.Instance.ActualPackIndex = pack;
            PackConfigManager.Instance.ActualLevelIndex = levelIndex;
            GameManager.Instance.IsSecretRoom = scene == "SecretRoom";
            SceneManager.LoadScene(scene);
            Host.Frame();
            Host.Frame();
            Act<StartMinigameAction>(a => a.MinigameToStart = puzzle).Invoke();

            Assert.Equal(restored ? 150 : 100, lamp.Position.x);
            Assert.Equal(0, knob.Position.x);
            Assert.Equal(restored ? 1 : 5, box.OperationsList.Length);
            Assert.Equal(restored, junk == null);
            Assert.Equal(restored ? new[] { key } : new InventoryObject[0], Inventory.Instance.AddedInventoryObjects);
            Assert.Equal(!restored, coin.IsVisible);
            Assert.Equal(restored, puzzle.IsWin);

            // A pause saves the level it is in (Level9 keeps its junk), but nothing in the secret room.
            Host.Broadcast("OnApplicationPause", true);
            Assert.Equal(scene == "Level9", File.Exists(Path.Combine(DataFolder, "SavedData/GameplayObjects/GO2.xml")));
        }

        /// <summary>
        /// Level1 saved, then the end door tapped in Level1, or in the secret room entered from
        /// Level1's items panel (which keeps Level1 selected).
        /// </summary>
        [Theory]
        [InlineData(LevelState.Level_Complete, LevelState.Level_Open, false, false)]
        [InlineData(LevelState.Level_Open, LevelState.Level_Close, true, false)]
        [InlineData(LevelState.Level_Open, LevelState.Level_Close, true, true)]
        public void OnlyTheLastOpenedLevelIsSavedAndWinningItButNotTheSecretRoomRemovesItsSave(LevelState first, LevelState second, bool saved, bool secretRoom)
        {
            Enter(first, second, 0);
            Host.Broadcast("OnApplicationPause", true);
            Assert.Equal(saved, Directory.Exists(Path.Combine(DataFolder, "SavedData/GameplayObjects")));

            GameManager.Instance.IsSecretRoom = secretRoom;
            Tap(Piece("Door", box.GetComponentInParent<GameLocation>(), 300, 0, Op(GameplayEvent.SimpleClick, Act<LoadLevelAction>(a => a.LevelName = "[Next Level]"))));

            Assert.Equal(secretRoom, Directory.Exists(Path.Combine(DataFolder, "SavedData/GameplayObjects")));
            Assert.Equal(secretRoom ? second : LevelState.Level_Open, PackConfigManager.Instance.GetPackByIndex(0).GetLevelByIndex(1).CurrentLevelState);
        }

        /// <summary>
        /// Saved lists left empty, which the serializer writes as self-closing elements, load back.
        /// </summary>
        [Theory]
        [InlineData("<Packs />", 0)]
        [InlineData("<Packs><Pack packNameKey=\"pack_1\" isPackOpen=\"True\"><PackLevelsList /></Pack><Pack packNameKey=\"pack_2\" isPackOpen=\"False\"><PackLevelsList /></Pack></Packs>", 2)]
        public void SettingsSavedWithEmptyListsLoadBack(string packConfig, int packs)
        {
            Directory.CreateDirectory(Path.Combine(DataFolder, "UserSettings"));
            Directory.CreateDirectory(Path.Combine(DataFolder, "ApplicationSettings"));
            File.WriteAllText(Path.Combine(DataFolder, "UserSettings", "PackConfig.xml"), packConfig);
            File.WriteAllText(Path.Combine(DataFolder, "ApplicationSettings", "WalkthroughLinks.xml"), "<WalkthroughLinks />");

            GamePacks loaded = (GamePacks)SettingsSystem.UserSettings.Get(typeof(GamePacks));
            Assert.Equal(packs, loaded.Packs.Count);
            Assert.All(loaded.Packs, pack => Assert.Equal(0, pack.GetLevelsCount()));
            Assert.Empty(((WalkthroughLinks)SettingsSystem.ApplicationSettings.Get(typeof(WalkthroughLinks))).Links);
        }
    }
}
