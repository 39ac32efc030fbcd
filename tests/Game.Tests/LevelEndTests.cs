/*
 * Tests finishing a level by tapping a door whose LoadLevelAction names the next level, a win
 * marker or a scene. They check what is saved, which scene loads, which panel opens instead and
 * how a hosted pack loads or fails. The constructor builds the in-game menu with hidden rate, lock
 * and win panels. Finish sets the pack and level indices, places the door, plays and taps it. The
 * tests then step frames and read the saved settings files.
 */
using System.Text.RegularExpressions;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A level whose door finishes it (LoadLevelAction) and its in-game menu with the rate window
    /// and the lock-next-level and win-game panels, over the shipped packs.
    /// </summary>
    public class LevelEndTests : LevelTest
    {
        private readonly GameLocation room;
        private readonly GameObject ratePanel;
        private readonly GameObject lockPanel;
        private readonly GameObject winPanel;

        public LevelEndTests()
        {
            room = Location<GameLocation>("Room", null, true);
            InGameMenuController menu = Make("Menu", level.transform).AddComponent<InGameMenuController>();
            Set(menu, "backgroundPanel", Panel("Background", menu).GetComponent<UIPanel>());
            menu.gameplayOptionsMenu = Panel("GameplayOptionsMenu", menu).GetComponent<UIPanel>();
            ratePanel = Panel("RateMenu", menu);
            ratePanel.AddComponent<RateMenuController>();
            Set(menu, "blackRateMenu", ratePanel.GetComponent<UIPanel>());
            lockPanel = Panel("LockNextLevelMenu", menu);
            Set(menu, "lockNextLevelMenu", lockPanel.GetComponent<UIPanel>());
            winPanel = Panel("WinGameMenu", menu);
            Set(menu, "winGameMenu", winPanel.GetComponent<UIPanel>());
        }

        /// <summary>
        /// Each panel is a UIPanel child of the menu, made inactive so that activeSelf later shows
        /// which panel a finish opened.
        /// </summary>
        private static GameObject Panel(string name, Component menu)
        {
            GameObject panel = Make(name, menu.transform, typeof(UIPanel));
            panel.SetActive(false);
            return panel;
        }

        /// <summary>
        /// Enters the level as the level select does, then taps the door that finishes it.
        /// </summary>
        private void Finish(int pack, int levelIndex, string levelName)
        {
            // Set before Play, so the level is entered at this pack and level index, the position
            // a [Next Level] finish advances from.
            PackConfigManager.Instance.ActualPackIndex = pack;
            PackConfigManager.Instance.ActualLevelIndex = levelIndex;
            GameplayObject door = Piece("Door", room, 0, 0, Op(GameplayEvent.SimpleClick, Act<LoadLevelAction>(a => a.LevelName = levelName)));
            Play();
            Tap(door);
        }

        private static string SavedState(string scene)
        {
            // Captures the word after currentLevelState in the element whose sceneName matches;
            // [^>]* keeps the match inside that one element. When no element matches, the result
            // is an empty string.
            return Regex.Match(ReadSaved("UserSettings/PackConfig.xml"), "sceneName=\"" + scene + "\"[^>]*currentLevelState=\"(\\w+)\"").Groups[1].Value;
        }

        [Fact]
        public void FinishingALevelSavesItsCompletionRatesThenLoadsTheNextLevel()
        {
            // Index 3 of pack 0 is scene Level4, as the saved states below show: indices count
            // from 0, scene names from 1.
            PackConfigManager.Instance.GetPackByIndex(0).GetLevelByIndex(3).CurrentLevelState = LevelState.Level_Open;
            // With the rate HUD present, a finish opens the rate window before any load.
            Make("Hud", level.transform, typeof(UIGamePlayPanelControllerWithRate));

            Finish(0, 3, "[Next Level]");
            Host.Frame();

            // After one frame Level4 is saved complete and Level5 open, the rate window is up and
            // lastratelevel records index 3, but Level5 has not loaded.
            Assert.Equal("Level_Complete Level_Open", SavedState("Level4") + " " + SavedState("Level5"));
            Assert.True(ratePanel.activeSelf);
            Assert.Contains("lastratelevel=\"3\"", ReadSaved("UserSettings/UserPrefs.xml"));
            Assert.NotEqual("Level5", SceneManager.GetActiveScene().name);

            // Skipping the rate puts the alert in its loading state; the next frame loads Level5
            // and moves the level index to 4.
            ratePanel.GetComponent<RateMenuController>().OnSkipButtonClick();
            Assert.Equal(UIMiniMenuState.state_Loading, Object.FindObjectOfType<AlertUIController>().MenuState);
            Host.Frame();

            Assert.Equal("Level5", SceneManager.GetActiveScene().name);
            Assert.Equal(4, PackConfigManager.Instance.ActualLevelIndex);
        }

        /// <summary>
        /// From index 7 of pack 0, [Next Level] loads Level9 at 1,0 when pack 1 is unlocked, else
        /// opens the lock panel and leaves 0,7. [Win all Game] opens the win panel. A named Level9
        /// loads only with its pack unlocked, and Level3 from 0,0 ends on StartMenu. The ad column
        /// says which finishes create a VideoAD object.
        /// </summary>
        [Theory]
        [InlineData(0, 3, 0, "[Next Level]", "Level5", false, "0,4")]
        [InlineData(0, 4, 0, "[Next Level]", "Level6", true, "0,5")]
        [InlineData(1, 0, 1, "[Next Level]", "Level10", true, "1,1")]
        [InlineData(0, 7, 1, "[Next Level]", "Level9", true, "1,0")]
        [InlineData(0, 7, 0, "[Next Level]", "LockNextLevelMenu", false, "0,7")]
        [InlineData(4, 1, 4, "[Next Level]", "WinGameMenu", false, "4,1")]
        [InlineData(0, 0, 0, "[Win all Game]", "WinGameMenu", false, "0,0")]
        [InlineData(0, 2, 1, "Level9", "Level9", false, "1,0")]
        [InlineData(0, 0, 0, "Level9", "LockNextLevelMenu", false, "0,0")]
        [InlineData(0, 0, 0, "Level3", "StartMenu", false, "0,0")]
        public void TheNextLevelChoiceLoadsTheLevelOrOpensThePanelItNeeds(int pack, int levelIndex, int openPack, string levelName, string shown, bool ad, string current)
        {
            // An openPack of 0 makes no unlock call; other rows unlock that pack before the
            // finish.
            if (openPack > 0)
            {
                PackConfigManager.Instance.UnlockPack(openPack);
            }

            Finish(pack, levelIndex, levelName);

            // Checked right after the tap, before any frame passes.
            Assert.Equal(ad, GameObject.Find("VideoAD") != null);
            Host.Frame();
            // Names the lock panel if shown, else the win panel, else the active scene, so one
            // column covers all three outcomes.
            Assert.Equal(shown, lockPanel.activeSelf ? lockPanel.name : winPanel.activeSelf ? winPanel.name : SceneManager.GetActiveScene().name);
            Assert.Equal(current, PackConfigManager.Instance.ActualPackIndex + "," + PackConfigManager.Instance.ActualLevelIndex);
        }

        [Theory]
        [InlineData(true, "Level9", "1,0", "")]
        [InlineData(false, "", "0,7", "state_DownloadPackError")]
        public void TheNextLevelInAHostedPackLoadsThroughItsBundleElseItsLoadingAlertShowsTheError(bool bundle, string scene, string current, string alerts)
        {
            HostPack("pack_1", bundle);
            PackConfigManager.Instance.UnlockPack(1);

            // The last level of pack 0, so [Next Level] leads into the first level of pack 1.
            Finish(0, PackConfigManager.Instance.GetPackByIndex(0).GetLevelsCount() - 1, "[Next Level]");
            // Steps frames until either Level9 is active or an alert reports the download error,
            // whichever way the row goes.
            FramesUntil(() => SceneManager.GetActiveScene().name == "Level9" || Object.FindObjectOfType<AlertUIController>().MenuState == UIMiniMenuState.state_DownloadPackError);
            Host.Frame();

            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Equal(bundle, LoadedPacks.Contains("pack_1"));
            Assert.Equal(current, PackConfigManager.Instance.ActualPackIndex + "," + PackConfigManager.Instance.ActualLevelIndex);
            // Joins every alert's state; with no alert objects the join is empty, which is what
            // the bundle row expects.
            Assert.Equal(alerts, string.Join(" ", System.Array.ConvertAll(Object.FindObjectsOfType<AlertUIController>(), a => a.MenuState)));
        }
    }
}
