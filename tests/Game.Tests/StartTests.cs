/*
 * Covers the boot path and the start menu. Adding a StartGameInitializerObject to a new GameObject
 * runs boot, and the tests then check the saved XML under DataFolder, the PackConfigManager and
 * GameManager singletons and the active scene. BootToStartMenu registers a sceneLoaded handler
 * that attaches a StartMenuController when StartMenu loads, then runs two Host frames before it
 * hands the menu back. Tests that call a menu handler run one more frame before they check the
 * active scene. The FontConfig test round-trips the application settings through XmlSerializer and
 * does not boot.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        /// <summary>
        /// Returns the controller built inside the handler, or null if no scene named StartMenu
        /// loaded before both frames ran.
        /// </summary>
        private static StartMenuController BootToStartMenu()
        {
            StartMenuController menu = null;
            // The handler is registered before LoadScene so it runs for this load, and it writes
            // the captured local that is returned below.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == "StartMenu")
                {
                    menu = new GameObject("StartMenu").AddComponent<StartMenuController>();
                }
            };
            // The boot object exists before StartMenu loads, so the managers are already set up
            // when the menu comes in.
            new GameObject("Boot").AddComponent<StartGameInitializerObject>();
            SceneManager.LoadScene("StartMenu");
            // Two frames: the load and the boot work both finish before the caller uses the menu.
            Host.Frame();
            Host.Frame();
            return menu;
        }

        [Fact]
        public void BootCopiesTheDefaultPacksAndKeepsTheManagersAcrossLoads()
        {
            new GameObject("Boot").AddComponent<StartGameInitializerObject>();

            // Level_Open in the saved PackConfig.xml shows that boot wrote a copy of the packs
            // into the data folder.
            Assert.Contains("Level_Open", ReadSaved("UserSettings/PackConfig.xml"));
            Assert.Equal(5, PackConfigManager.Instance.GetPacksCount());
            Assert.True(PackConfigManager.Instance.GetPackByIndex(0).IsPackOpen);
            Assert.Equal("StartMenu", GameManager.Instance.lastTransition[TransitionMenuType.transition_ItemsBuyMenu]);

            SceneManager.LoadScene("StartMenu");
            Host.Frame();
            // Both managers are still found after LoadScene, but the Boot object is gone.
            Assert.NotNull(Object.FindObjectOfType<PackConfigManager>());
            Assert.NotNull(Object.FindObjectOfType<GameManager>());
            Assert.Null(GameObject.Find("Boot"));
        }

        [Fact]
        public void BootReadsTheSavedCopyOnceOneExists()
        {
            string saved = Path.Combine(DataFolder, "UserSettings");
            Directory.CreateDirectory(saved);
            // The default resource is copied with pack_1 switched from closed to open. The Replace
            // needs the exact attribute text: if it does not match, the file is written unchanged
            // and the assertion below fails.
            string packs = File.ReadAllText(Path.Combine(Resources.Folder, "UserSettings/PackConfig.xml"));
            File.WriteAllText(Path.Combine(saved, "PackConfig.xml"), packs.Replace("packNameKey=\"pack_1\" isPackOpen=\"false\"", "packNameKey=\"pack_1\" isPackOpen=\"true\""));

            new GameObject("Boot").AddComponent<StartGameInitializerObject>();

            // Index 1 is open only if boot read the edited saved copy rather than the default
            // resource.
            Assert.True(PackConfigManager.Instance.GetPackByIndex(1).IsPackOpen);
        }

        [Fact]
        public void StartMenuClearsTheSelectionAndPlayOpensTheHighestOpenPack()
        {
            StartMenuController menu = BootToStartMenu();

            // Entering the start menu sets both selection indexes to -1 and writes the level index
            // to UserData.xml.
            Assert.Equal(-1, PackConfigManager.Instance.ActualPackIndex);
            Assert.Equal(-1, PackConfigManager.Instance.ActualLevelIndex);
            Assert.Contains("savedlevelindex=\"-1\"", ReadSaved("UserSettings/UserData.xml"));
            Assert.Equal("StartMenu", GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus]);

            // Unlocking pack 2 makes it the highest open pack, so Play selects index 2 and loads
            // SelectLevelMenu.
            PackConfigManager.Instance.UnlockPack(2);
            menu.OnPlayButtonClick();
            Host.Frame();

            Assert.Equal(2, PackConfigManager.Instance.ActualPackIndex);
            Assert.Equal("SelectLevelMenu", SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData("OnBonusButtonClick", "BonusMenu")]
        [InlineData("OnMoreGamesButtonClick", "MoreGamesMenu")]
        [InlineData("OnOptionsButtonClick", "OptionsMenu")]
        public void StartMenuButtonsLoadTheirScenes(string button, string scene)
        {
            StartMenuController menu = BootToStartMenu();

            // Each handler is looked up by name and called with no arguments, as the button would
            // call it.
            typeof(StartMenuController).GetMethod(button).Invoke(menu, null);
            Host.Frame();

            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheBackKeyQuitsFromTheStartMenuOnAndroidOnly()
        {
            BootToStartMenu();

            // On the default platform Escape does not quit.
            Input.SetKey(KeyCode.Escape, true);
            Host.Frame();
            Assert.False(Application.isQuitting);

            // The key is released and a frame runs before the switch to Android, so the next press
            // is separate from the held one.
            Input.SetKey(KeyCode.Escape, false);
            Host.Frame();
            Application.platform = RuntimePlatform.Android;
            Input.SetKey(KeyCode.Escape, true);
            Host.Frame();
            Assert.True(Application.isQuitting);
        }

        [Fact]
        public void TheFontConfigSavesAndReadsBackEveryLanguage()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(FontConfig));
            StringWriter saved = new StringWriter();
            serializer.Serialize(saved, SettingsSystem.ApplicationSettings.Get(typeof(FontConfig)));

            // The private languages list is read from the deserialized copy, not from the
            // original, so the assertions check what survived the round trip.
            List<Language> languages = Get<List<Language>>(serializer.Deserialize(new StringReader(saved.ToString())), "languages");
            Assert.Equal(9, languages.Count);
            Assert.Equal("Spanish", Get<string>(languages[8], "language"));
            // The ninth language's button config must keep its background width of 240 after the
            // round trip.
            Assert.Equal(240, languages[8].UISpecialButton2Config.GetBackgroundWidth());
        }
    }
}
