/*
 * These tests check menu navigation in two settings. Outside a level, Boot() prepares the game,
 * each menu script runs on an object of its own, and navigation is judged by the active scene's
 * name after Host.Frame() lets a scene load take effect. Inside a level, LevelMenus() builds an
 * InGameMenuController holding one hidden panel per name, Play() wakes it, and Visible() reports
 * which panels and whether the room are active. Carousel() assembles the level-select or
 * walkthroughs card list whose pages the tests read through Shown() and Arrows(). Tests that open
 * a page or a store start a reachability check and wait for it with AwaitInternet, and saved
 * settings are read back with ReadSaved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Menus and navigation: outside a level each menu is a scene, inside one a panel of the
    /// level's InGameMenuController.
    /// </summary>
    public class MenuTests : LevelTest
    {
        // Each panel's name (the key callers pass), then the host's field that holds it.
        private static readonly string[] Panels = "HelpMenu helpMenuPanel GameplayOptionsMenu gameplayOptionsMenu BonusMenu bonusMenu HowToPlayMenu howToPlayMenu WalkthroughsMenu walkthroughsMenu MoreGamesMenu moreGamesMenu RateMenu rateMenu WatchVideoMenu watchMenu LockNextLevelMenu lockNextLevelMenu WinGameMenu winGameMenu ItemCollectionStatus secretRoomMenu ScarabsStatus scarabsStatus RateMe blackRateMenu Background backgroundPanel".Split(' ');
        /// <summary>
        /// Entry i is the script for the i-th name pair in Panels, so the two arrays must stay
        /// aligned (14 scripts for 28 words). A null entry gives a panel with only its UIPanel.
        /// RateMe reuses RateMenuController.
        /// </summary>
        private static readonly Type[] PanelScripts = { typeof(HelpMenuController), typeof(GameplayOptionsMenuController), null, typeof(HowToPlayMenuController), typeof(WalkthroughsMenuController), typeof(MoreGamesMenuController), typeof(RateMenuController), typeof(WatchVideoController), typeof(LockNextLevelMenuController), typeof(WinGameMenuController), null, null, typeof(RateMenuController), null };
        /// <summary>
        /// Each name is both a sprite field on the card view and a child object of the same name,
        /// so Shown can find each sprite with transform.Find.
        /// </summary>
        private static readonly string[] CardSprites = { "frame_tile", "frame_left", "frame_right", "caption_frame_tile", "caption_frame_left", "caption_frame_right", "levelImage", "sign" };

        /// <summary>
        /// This is keyed by panel name, which is the same string callers pass to OpenMenu. It is
        /// filled in Panels order and never shrunk, and Visible's expected strings follow that
        /// order, with Background last.
        /// </summary>
        private readonly Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
        /// <summary>
        /// room and hud are set only by LevelMenus, and arrows only by Carousel. Helpers that read
        /// them are used only after the matching setup.
        /// </summary>
        private GameObject room;
        private UIGamePlayPanelController hud;
        private GameObject[] arrows;

        /// <summary>
        /// Tests expect an empty name when nothing has loaded a scene, so "" means a button
        /// navigated nowhere.
        /// </summary>
        private static string Scene
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        /// <summary>
        /// The level's room, HUD and menu host with every panel it names, each hidden; Play() wakes them.
        /// </summary>
        private InGameMenuController LevelMenus()
        {
            // A null parent lets Location place the room under the level, and true marks it as the
            // root location.
            room = Location<GameLocation>("Room", null, true).gameObject;
            hud = Make("Hud", level.transform, typeof(UIGamePlayPanelController)).GetComponent<UIGamePlayPanelController>();
            InGameMenuController host = Make("Menus", level.transform, typeof(InGameMenuController)).GetComponent<InGameMenuController>();
            // This loop makes one panel per script slot, reading Panels[2i] as the object name and
            // Panels[2i + 1] as the host field that receives its UIPanel.
            for (int i = 0; i < PanelScripts.Length; i++)
            {
                GameObject panel = Make(Panels[2 * i], host.transform, typeof(UIPanel));
                if (PanelScripts[i] != null)
                {
                    Component script = panel.AddComponent(PanelScripts[i]);
                    // Only WinGameMenuController and LockNextLevelMenuController get a child
                    // label, set into mentorText or mainText respectively. The tests read the
                    // chosen message through GetComponentInChildren<UILabel>.
                    string text = PanelScripts[i] == typeof(WinGameMenuController) ? "mentorText" : PanelScripts[i] == typeof(LockNextLevelMenuController) ? "mainText" : null;
                    if (text != null)
                    {
                        Set(script, text, Make("Text", panel.transform, typeof(UILabel)).GetComponent<UILabel>());
                    }
                }
                // Each panel starts hidden so Visible shows only the room until a menu opens it.
                panel.SetActive(false);
                Set(host, Panels[2 * i + 1], panel.GetComponent<UIPanel>());
                panels[panel.name] = panel;
            }
            return host;
        }

        /// <summary>
        /// The room and the menu panels now shown, in that order.
        /// </summary>
        private string Visible()
        {
            // The room comes first, then each active panel, joined by spaces. For example, after
            // the settings button the room is hidden and the result is "GameplayOptionsMenu
            // Background".
            return string.Join(" ", new[] { room }.Concat(panels.Values).Where(go => go.activeSelf).Select(go => go.name));
        }

        /// <summary>
        /// A script on an object of its own, not awake, for handlers that need nothing else.
        /// </summary>
        private static GameObject Script(Type type)
        {
            // The object is made inactive before the component is added, so Unity holds back the
            // script's Awake until activation. The handler is then called on a script that has run
            // none of its own setup.
            GameObject go = new GameObject(type.Name);
            go.SetActive(false);
            go.AddComponent(type);
            return go;
        }

        private static AlertUIController Alert()
        {
            // This clones the alert prefab named by GameConstants.AlertPrefabName from Resources
            // and returns its controller, which is active so taps and state changes show at once.
            return ((GameObject)Object.Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject)))).GetComponent<AlertUIController>();
        }

        /// <summary>
        /// Runs frames until the connection check has answered; the ping takes real time.
        /// </summary>
        private static void AwaitInternet()
        {
            // The helper is looked up once, so a reachability check must already have been
            // started. Frames then run until the helper has disabled itself, which marks the
            // answer.
            InternetReachabilityHelper helper = Object.FindObjectOfType<InternetReachabilityHelper>();
            FramesUntil(() => !helper.enabled);
        }

        /// <summary>
        /// A level select or walkthroughs screen: menu, card list (three cards and the spare), arrows.
        /// </summary>
        private GameObject[] Carousel(bool walkthroughs)
        {
            // Every card carries a collider, the view script and its click controller, so both Tap
            // and Shown work on it.
            Type view = walkthroughs ? typeof(WalkthroughsUIController) : typeof(LevelUIController);
            GameObject[] cards = new GameObject[4];
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i] = Make("Card" + i, null, typeof(BoxCollider), view, walkthroughs ? typeof(WalkthroughsUIClickController) : typeof(LevelUIClickController));
                foreach (string sprite in CardSprites)
                {
                    // The sprite child's name matches the view field it fills, for example a
                    // levelImage child set into the levelImage field.
                    Set(cards[i].GetComponent(view), sprite, Make(sprite, cards[i].transform, typeof(UISprite)).GetComponent<UISprite>());
                }
                Set(cards[i].GetComponent(view), "caption", Make("caption", cards[i].transform, typeof(UILabel)).GetComponent<UILabel>());
            }
            // "Cards" holds only the one list script, so the first MonoBehaviour found on it is
            // that script.
            Component list = Make("Cards", null, walkthroughs ? typeof(WalkthroughsPrefabsController) : typeof(SelectLevelPrefabsController)).GetComponents<MonoBehaviour>()[0];
            // The three visible cards form the page, and cards[3] is the extra prefab the list
            // keeps beside them.
            Set(list, "prefabLevelList", new[] { cards[0], cards[1], cards[2] });
            Set(list, "additionalLevelPrefab", cards[3]);
            Component menu = Make("Menu", null, walkthroughs ? typeof(WalkthroughsMenuController) : typeof(SelectLevelMenuController)).GetComponents<MonoBehaviour>()[0];
            // The menu reaches the list through a field named after the screen kind, and it
            // toggles the two arrow objects as the page moves.
            Set(menu, walkthroughs ? "walkUIController" : "levelUIController", list);
            arrows = new[] { Make("Left", null), Make("Right", null) };
            Set(menu, "leftButton", arrows[0]);
            Set(menu, "rightButton", arrows[1]);
            return cards;
        }

        /// <summary>
        /// This returns image, frame, sign and caption separated by spaces, with "-" when the sign
        /// sprite is disabled. For example: "Level4 close_level_tile lock Room 4". The caption is
        /// the card's only UILabel.
        /// </summary>
        private static string Shown(GameObject card)
        {
            Func<string, UISprite> sprite = name => card.transform.Find(name).GetComponent<UISprite>();
            return sprite("levelImage").spriteName + " " + sprite("frame_tile").spriteName + " " + (sprite("sign").enabled ? sprite("sign").spriteName : "-") + " " + card.GetComponentInChildren<UILabel>().text;
        }

        /// <summary>
        /// The left arrow's state comes first. "False True" means the first page, where only the
        /// right arrow shows.
        /// </summary>
        private string Arrows()
        {
            return arrows[0].activeSelf + " " + arrows[1].activeSelf;
        }

        /// <summary>
        /// The four label scripts each sit on an object named after their type. Options labels
        /// follow the options menu and Gameplay labels follow the gameplay menu. Each pair relabels
        /// only when its own menu's button is clicked, yet both menus flip one shared saved
        /// setting. The first gameplay clicks therefore turn muting back off, and the second clicks
        /// leave all four labels reading off.
        /// </summary>
        [Fact]
        public void MuteTogglesAreSavedAndRelabelBothOptionsMenus()
        {
            Boot();
            OptionsMenuController options = Make("Options", null, typeof(OptionsMenuController)).GetComponent<OptionsMenuController>();
            GameplayOptionsMenuController gameplay = Make("GameplayOptions", null, typeof(GameplayOptionsMenuController)).GetComponent<GameplayOptionsMenuController>();
            Type[] labels = { typeof(OptionsMenuMusicLabelController), typeof(OptionsMenuSoundLabelController), typeof(GameplayMusicLabelController), typeof(GameplaySoundLabelController) };
            foreach (Type label in labels)
            {
                Set(Make(label.Name, null, typeof(UILabel), label).GetComponent(label), "optMenuController", label.Name.StartsWith("Options") ? (Component)options : gameplay);
            }
            Func<string> texts = () => string.Join(", ", labels.Select(label => GameObject.Find(label.Name).GetComponent<UILabel>().text));
            Host.Frame();
            Assert.Equal("Music: on, Sound: on, Music: on, Sound: on", texts());

            options.OnMuteMusicButtonClick();
            options.OnMuteSFXButtonClick();
            Assert.Equal("Music: off, Sound: off, Music: on, Sound: on", texts());
            Assert.Contains("mutemusic=\"true\" mutesfx=\"true\"", ReadSaved("UserSettings/UserPrefs.xml"));
            gameplay.OnMusicButtonClick();
            gameplay.OnSoundButtonClick();
            Assert.Contains("mutemusic=\"false\" mutesfx=\"false\"", ReadSaved("UserSettings/UserPrefs.xml"));
            gameplay.OnMusicButtonClick();
            gameplay.OnSoundButtonClick();
            Assert.Equal("Music: off, Sound: off, Music: off, Sound: off", texts());
        }

        /// <summary>
        /// With no InGameMenuController in the scene, these buttons load scenes instead. Pack 0
        /// with level index 1 is the second level, so the return buttons load "Level2". The item
        /// button loads nothing.
        /// </summary>
        [Theory]
        [InlineData(typeof(OptionsMenuController), "OnButtonBackClick", "StartMenu")]
        [InlineData(typeof(GameplayOptionsMenuController), "OnButtonBackClick", "Level2")]
        [InlineData(typeof(GameplayOptionsMenuController), "OnSelectLevelButtonClick", "SelectLevelMenu")]
        [InlineData(typeof(SelectLevelMenuController), "OnBackButtonClick", "StartMenu")]
        [InlineData(typeof(HelpMenuController), "OnLaterButtonClick", "Level2")]
        [InlineData(typeof(UIGamePlayPanelController), "OnHintButtonClick", "HelpMenu")]
        [InlineData(typeof(UIGamePlayPanelController), "OnItemButtonClick", "")]
        public void WithoutAMenuHostButtonsLoadTheScenesTheyName(Type menu, string button, string scene)
        {
            Boot();
            PackConfigManager.Instance.ActualPackIndex = 0;
            PackConfigManager.Instance.ActualLevelIndex = 1;

            Script(menu).SendMessage(button);
            // A scene load requested by the handler only shows in the active scene after the next
            // frame.
            Host.Frame();

            Assert.Equal(scene, Scene);
        }

        /// <summary>
        /// Levels across all packs form one list of 16. Hidden levels show the lock sign, and
        /// closed ones show no sign. Each arrow click shifts the page by one level: two clicks move
        /// from Level1–3 to Level3–5. Clicks beyond the last page stop at start index 13 (16 − 3),
        /// where the right arrow hides and cards[2] shows Level16. One left click then brings
        /// Level15 to that card.
        /// </summary>
        [Fact]
        public void LevelSelectShowsTheLevelsOfEveryPackInTheirStatesAndPages()
        {
            Boot();
            List<GameLevel> levels = PackConfigManager.Instance.GetFullLevelList();
            levels[0].CurrentLevelState = LevelState.Level_Complete;
            levels[1].CurrentLevelState = LevelState.Level_Open;
            levels[3].CurrentLevelState = LevelState.Level_Hidden;
            GameObject[] cards = Carousel(false);
            SelectLevelMenuController menu = Object.FindObjectOfType<SelectLevelMenuController>();
            Host.Frame();

            Assert.Equal(new[] { "Level1 complete_level_tile done Room 1", "Level2 base_level_tile - Room 2", "Level3 close_level_tile - Room 3" }, cards.Take(3).Select(Shown));
            Assert.Equal("False True", Arrows());
            menu.OnRightButtonClick();
            menu.OnRightButtonClick();
            Assert.Equal(new[] { "Level3 close_level_tile - Room 3", "Level4 close_level_tile lock Room 4", "Level5 close_level_tile - Room 5" }, cards.Take(3).Select(Shown));
            Assert.Equal("True True", Arrows());
            for (int i = 0; i < 12; i++)
            {
                menu.OnRightButtonClick();
            }
            Assert.Equal("Level16 close_level_tile lock Room 16", Shown(cards[2]));
            Assert.Equal("True False", Arrows());
            menu.OnLeftButtonClick();
            Assert.Equal("Level15 close_level_tile lock Room 15", Shown(cards[2]));
        }

        /// <summary>
        /// A forced index wins once and is reset to -1, otherwise the page starts at the completed
        /// level. For example, forced 4 with level 5 complete starts at 4. A forced 15 is held to
        /// 13, the last full page of 16 levels.
        /// </summary>
        [Theory]
        [InlineData(-1, 5, 5)]
        [InlineData(4, 5, 4)]
        [InlineData(15, 0, 13)]
        public void LevelSelectStartsAtTheForcedIndexOnceElseAtTheLastCompletedLevel(int forced, int completed, int start)
        {
            Boot();
            PackConfigManager.Instance.GetFullLevelList()[completed].CurrentLevelState = LevelState.Level_Complete;
            if (forced != -1)
            {
                GameManager.Instance.forcedUIStartLevelIndex = forced;
            }
            Carousel(false);
            Host.Frame();

            Assert.Equal(start, Object.FindObjectOfType<SelectLevelPrefabsController>().StartPrefabIndex);
            Assert.Equal(-1, GameManager.Instance.forcedUIStartLevelIndex);
        }

        /// <summary>
        /// Forcing index 8 puts that level on cards[0]. A locked level opens BonusMenu and records
        /// SelectLevelMenu as the way back. A closed level does nothing and leaves the default
        /// StartMenu. A hidden level shows the loading alert and loads Level9.
        /// </summary>
        [Theory]
        [InlineData(LevelState.Level_Lock, "BonusMenu", "SelectLevelMenu")]
        [InlineData(LevelState.Level_Close, "", "StartMenu")]
        [InlineData(LevelState.Level_Hidden, "Level9", "StartMenu")]
        public void ALevelCardTapGoesWhereItsStateSays(LevelState state, string scene, string bonusBack)
        {
            Boot();
            PackConfigManager.Instance.GetFullLevelList()[8].CurrentLevelState = state;
            GameManager.Instance.forcedUIStartLevelIndex = 8;
            GameObject[] cards = Carousel(false);
            Host.Frame();

            Tap(cards[0].transform);
            AlertUIController alert = Object.FindObjectOfType<AlertUIController>();
            // The alert is only expected for the level that loads, where it shows the loading
            // caption. The other states create none.
            Assert.Equal(scene == "Level9" ? "Loading..." : null, alert == null ? null : Get<UILabel>(alert, "resultCaption").text);
            Host.Frame();

            Assert.Equal(scene, Scene);
            Assert.Equal(bonusBack, GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus]);
            if (scene == "Level9")
            {
                // Full index 8 becomes pack 1, level 0, so the first pack holds eight levels, and
                // the saved level index is the one within the pack.
                Assert.Equal("1 0", PackConfigManager.Instance.ActualPackIndex + " " + PackConfigManager.Instance.ActualLevelIndex);
                Assert.Contains("savedlevelindex=\"0\"", ReadSaved("UserSettings/UserData.xml"));
            }
        }

        /// <summary>
        /// The card shows the first level of the hosted second pack. With its bundle available, the
        /// pack is loaded and the level scene follows while the alert stays on loading. Without the
        /// bundle, no scene loads and the alert switches to the download error.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ALevelCardTapInAHostedPackLoadsItsBundleBeforeTheLevelElseShowsTheDownloadError(bool bundle)
        {
            HostPack("pack_1", bundle);
            Boot();
            GameLevel first = PackConfigManager.Instance.GetPackByIndex(1).GetLevelByIndex(0);
            first.CurrentLevelState = LevelState.Level_Open;
            GameManager.Instance.forcedUIStartLevelIndex = PackConfigManager.Instance.GetFullIndex(1, 0);
            GameObject[] cards = Carousel(false);
            Host.Frame();

            Tap(cards[0].transform);
            AlertUIController alert = Object.FindObjectOfType<AlertUIController>();
            // The download takes real time, so frames run until either a scene has loaded or the
            // alert has left its loading state.
            FramesUntil(() => Scene != "" || alert.MenuState != UIMiniMenuState.state_Loading);
            Host.Frame();

            Assert.Equal(bundle ? first.LevelSceneName : "", Scene);
            Assert.Equal(bundle, LoadedPacks.Contains("pack_1"));
            Assert.Equal(bundle ? UIMiniMenuState.state_Loading : UIMiniMenuState.state_DownloadPackError, alert.MenuState);
        }

        /// <summary>
        /// Opening any menu from the HUD hides the room and shows the panel with the Background
        /// panel. Back or skip restores the room. Setting the rate transition to FlagRateMeInScene
        /// makes OpenRateMeWindow use the in-scene RateMe panel, and skipping it calls the callback
        /// exactly once.
        /// </summary>
        [Fact]
        public void InALevelTheHudOpensMenusOverTheHiddenRoomAndClosingShowsItAgain()
        {
            InGameMenuController host = LevelMenus();
            Play();
            Assert.Same(host, GameManager.Instance.GameMenuController);

            hud.OnSettingsButtonClick();
            Assert.Equal("GameplayOptionsMenu Background", Visible());
            panels["GameplayOptionsMenu"].SendMessage("OnButtonBackClick");
            Assert.Equal("Room", Visible());
            hud.OnHintButtonClick();
            Assert.Equal("HelpMenu Background", Visible());
            panels["HelpMenu"].SendMessage("OnLaterButtonClick");
            hud.OnItemButtonClick();
            Assert.Equal("ScarabsStatus Background", Visible());
            host.CloseItemsMenu();
            hud.OnMoreGamesButtonClick();
            Assert.Equal("MoreGamesMenu Background", Visible());
            panels["MoreGamesMenu"].SendMessage("OnBackButtonClick");
            Assert.Equal("Room", Visible());

            int calls = 0;
            GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = GameConstants.FlagRateMeInScene;
            host.OpenRateMeWindow(() => calls++);
            Assert.Equal("RateMe Background", Visible());
            panels["RateMe"].SendMessage("OnSkipButtonClick");
            Assert.Equal("Room", Visible());
            Assert.Equal(1, calls);

            // Destroy takes effect at the end of the frame, so the host is only expected to have
            // cleared GameManager's reference after Host.Frame().
            Object.Destroy(uiRoot);
            Host.Frame();
            Assert.Null(GameManager.Instance.GameMenuController);
        }

        /// <summary>
        /// Inside a level a sub-menu does not close back to the room. It returns to the panel that
        /// opened it, and the Background stays visible throughout.
        /// </summary>
        [Theory]
        [InlineData("GameplayOptionsMenu", "OnHowToPlayButtonClick", "HowToPlayMenu", "OnBackButtonClick")]
        [InlineData("GameplayOptionsMenu", "OnWalkthroughsButtonClick", "WalkthroughsMenu", "OnBackButtonClick")]
        [InlineData("GameplayOptionsMenu", "OnMoreGamesButtonClick", "MoreGamesMenu", "OnBackButtonClick")]
        [InlineData("WalkthroughsMenu", "OnMoreGamesClick", "MoreGamesMenu", "OnBackButtonClick")]
        [InlineData("MoreGamesMenu", "OnRateButtonClick", "RateMenu", "OnSkipButtonClick")]
        public void InALevelEachMenuReturnsToThePanelThatOpenedIt(string from, string button, string to, string back)
        {
            InGameMenuController host = LevelMenus();
            Play();
            host.OpenMenu(from);

            panels[from].SendMessage(button);
            Assert.Equal(to + " Background", Visible());
            panels[to].SendMessage(back);
            Assert.Equal(from + " Background", Visible());
        }

        /// <summary>
        /// Each opener records where it came from, so the target's back button reloads that scene.
        /// Rows with no target only check that the bonus transition recorded the opener.
        /// </summary>
        [Theory]
        [InlineData(typeof(OptionsMenuController), "OnHowToPlayButtonClick", "HowToPlayMenu", typeof(HowToPlayMenuController), "OnBackButtonClick", "OptionsMenu")]
        [InlineData(typeof(OptionsMenuController), "OnWalkthroughsButtonClick", "WalkthroughsMenu", typeof(WalkthroughsMenuController), "OnBackButtonClick", "OptionsMenu")]
        [InlineData(typeof(OptionsMenuController), "OnMoreGamesButtonClick", "MoreGamesMenu", typeof(MoreGamesMenuController), "OnBackButtonClick", "OptionsMenu")]
        [InlineData(typeof(SelectLevelMenuController), "OnSecretRoomButtonClick", "ItemCollectionStatus", typeof(SecretRoomMenuController), "OnBackButtonClick", "SelectLevelMenu")]
        [InlineData(typeof(OptionsMenuController), "OnBonusButtonClick", "BonusMenu", null, null, "OptionsMenu")]
        [InlineData(typeof(LockNextLevelMenuController), "OnContinueButtonClick", "BonusMenu", null, null, "SelectLevelMenu")]
        [InlineData(typeof(WalkthroughsMenuController), "OnBonusMenuClick", "BonusMenu", typeof(BonusMenuController), "OnBackButtonClick", "WalkthroughsMenu")]
        public void OutsideALevelEachMenuReturnsToTheSceneThatOpenedIt(Type opener, string button, string to, Type target, string back, string from)
        {
            Boot();
            Script(opener).SendMessage(button);
            Host.Frame();
            Assert.Equal(to, Scene);
            if (target == null)
            {
                Assert.Equal(from, GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus]);
                return;
            }

            Script(target).SendMessage(back);
            Host.Frame();
            Assert.Equal(from, Scene);
        }

        /// <summary>
        /// The video index is counted across the full level list: pack 1, level 1 gives 8 + 1 = 9.
        /// Secret room mode always uses 16, whatever level index is set. The opened address ends in
        /// "walk" plus the one-based index padded to two digits, and the help panel stays open
        /// afterwards.
        /// </summary>
        [Theory]
        [InlineData(false, 1, 1, 9, "walk10")]
        [InlineData(true, 0, -1, 16, "walk17")]
        public void TheHintVideoOpensTheWalkthroughOfTheLevelOrSecretRoomAndReturnsToHelp(bool secretRoom, int pack, int levelIndex, int video, string link)
        {
            LevelMenus();
            Play();
            GameManager.Instance.IsSecretRoom = secretRoom;
            PackConfigManager.Instance.ActualPackIndex = pack;
            PackConfigManager.Instance.ActualLevelIndex = levelIndex;
            hud.OnHintButtonClick();

            panels["HelpMenu"].SendMessage("OnWatchButtonClick");
            AwaitInternet();

            Assert.Equal(video, GameManager.Instance.CurrentVideoIndex);
            Assert.Equal(new[] { "http://youtu.be/" + link }, Application.openedURLs);
            Assert.Equal("HelpMenu Background", Visible());
        }

        /// <summary>
        /// The walkthrough list has 17 tiles, the 16 levels plus the secret room. After 14 page
        /// moves, cards[2] holds index 16. The WatchVideoMenu scene has no objects of its own, so a
        /// handler adds a WatchVideoController whenever it loads, and that controller returns to
        /// WalkthroughsMenu on the next frame.
        /// </summary>
        [Theory]
        [InlineData(0, 0, "Level1 base_level_tile - Room 1", "walk01")]
        [InlineData(14, 2, "SecretRoom close_level_tile lock Secret room", "walk17")]
        public void AWalkthroughTileOpensItsVideoAndTheMenuComesBack(int pages, int card, string shown, string link)
        {
            Boot();
            GameObject[] cards = Carousel(true);
            Host.Frame();
            for (int i = 0; i < pages; i++)
            {
                Object.FindObjectOfType<WalkthroughsMenuController>().OnRightButtonClick();
            }
            Assert.Equal(shown, Shown(cards[card]));
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == "WatchVideoMenu")
                {
                    Make("Watch", null, typeof(WatchVideoController));
                }
            };

            Tap(cards[card].transform);
            AwaitInternet();
            Assert.Equal("WatchVideoMenu", Scene);
            Assert.Equal(new[] { "http://youtu.be/" + link }, Application.openedURLs);
            Host.Frame();
            Assert.Equal("WalkthroughsMenu", Scene);
        }

        /// <summary>
        /// A closed tile starts no reachability check, since no helper exists afterwards. A hidden
        /// tile opens the item collection screen and records WalkthroughsMenu as its way back.
        /// </summary>
        [Theory]
        [InlineData(LevelState.Level_Close, "", "StartMenu")]
        [InlineData(LevelState.Level_Hidden, "ItemCollectionStatus", "WalkthroughsMenu")]
        public void AClosedWalkthroughTileDoesNothingAndAHiddenOneShowsTheItems(LevelState state, string scene, string secretRoomBack)
        {
            Boot();
            PackConfigManager.Instance.GetFullLevelList()[0].CurrentLevelState = state;
            GameObject[] cards = Carousel(true);
            Host.Frame();

            Tap(cards[0].transform);
            Host.Frame();

            Assert.Equal(scene, Scene);
            Assert.Equal(secretRoomBack, GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom]);
            Assert.Null(Object.FindObjectOfType<InternetReachabilityHelper>());
        }

        [Theory]
        [InlineData(typeof(HelpMenuController), "OnWatchButtonClick")]
        [InlineData(typeof(RateMenuController), "OnRateButtonClick")]
        [InlineData(typeof(WalkthroughsUIClickController), "OnClick")]
        public void WithoutInternetTheAlertSaysSoAndNothingOpens(Type menu, string button)
        {
            Boot();
            Application.internetReachability = NetworkReachability.NotReachable;
            AlertUIController alert = Alert();
            // The WalkthroughsUIController sits beside every script under test, so the walkthrough
            // click controller has a card view on its object.
            GameObject go = Make("Menu", null, typeof(WalkthroughsUIController), menu);
            Set(go.GetComponent(menu), "alert", alert);

            go.SendMessage(button);
            AwaitInternet();

            Assert.Equal("No internet connection", Get<UILabel>(alert, "resultCaption").text);
            Assert.Empty(Application.openedURLs);
            Assert.Equal("", Scene);
        }

        /// <summary>
        /// The same check answers true while the network is reachable and false once reachability
        /// is set to NotReachable, each answer arriving through the matching callback.
        /// </summary>
        [Fact]
        public void ACheckAfterTheNetworkIsLostTimesOutAsNotAvailable()
        {
            Boot();
            bool? answer = null;
            GameManager.Instance.IsInternetAvailable(() => answer = true, () => answer = false);
            AwaitInternet();
            Assert.True(answer);

            Application.internetReachability = NetworkReachability.NotReachable;
            GameManager.Instance.IsInternetAvailable(() => answer = true, () => answer = false);
            AwaitInternet();
            Assert.False(answer);
        }

        [Fact]
        public void RateOpensTheStorePageRemembersItAndSkipReturns()
        {
            Boot();
            // Opening rate from the options menu records OptionsMenu, which is where skip later
            // returns.
            Script(typeof(OptionsMenuController)).SendMessage("OnRateButtonClick");
            Host.Frame();
            RateMenuController rate = Make("Rate", null, typeof(RateMenuController)).GetComponent<RateMenuController>();

            rate.OnRateButtonClick();
            AwaitInternet();
            Assert.Equal(new[] { "market://details?id=com.example.escape" }, Application.openedURLs);
            Assert.Contains("wasrate=\"true\"", ReadSaved("UserSettings/UserPrefs.xml"));

            rate.OnSkipButtonClick();
            Host.Frame();
            Assert.Equal("OptionsMenu", Scene);
        }

        /// <summary>
        /// A prompt is needed only for pack 0 at level index 3 or 7, when not yet rated, and when
        /// the last rated level is not 7. NeedRate is preset to the opposite value so the assertion
        /// proves the HUD set it on start.
        /// </summary>
        [Theory]
        [InlineData(0, 3, false, 0, true)]
        [InlineData(1, 3, false, 0, false)]
        [InlineData(0, 2, false, 0, false)]
        [InlineData(0, 7, true, 0, false)]
        [InlineData(0, 3, false, 7, false)]
        public void TheRatePromptIsNeededAfterLevelsFourAndEightOfTheFirstPackUntilRated(int pack, int levelIndex, bool wasRate, int lastRated, bool need)
        {
            Boot();
            PackConfigManager.Instance.ActualPackIndex = pack;
            PackConfigManager.Instance.ActualLevelIndex = levelIndex;
            UIGamePlayPanelControllerWithRate.WasRate = wasRate;
            UIGamePlayPanelControllerWithRate.LastRatedLevel = lastRated;
            GameManager.Instance.NeedRate = !need;

            Make("Hud", null, typeof(UIGamePlayPanelControllerWithRate));
            Host.Frame();

            Assert.Equal(need, GameManager.Instance.NeedRate);
        }

        /// <summary>
        /// The text names the first bonus pack still locked. With packs 1 to n unlocked it is pack
        /// n + 1, for example pack 3 after unlocking two. Opening with false leaves the Background
        /// hidden.
        /// </summary>
        [Theory]
        [InlineData(0, "mentor_bonus_pack1_text")]
        [InlineData(2, "mentor_bonus_pack3_text")]
        [InlineData(3, "mentor_bonus_pack4_text")]
        public void LockNextLevelNamesTheFirstLockedBonusPackAndSkipGoesToLevelSelect(int unlocked, string text)
        {
            LevelMenus();
            Play();
            for (int pack = 1; pack <= unlocked; pack++)
            {
                PackConfigManager.Instance.UnlockPack(pack);
            }

            GameManager.Instance.GameMenuController.OpenMenu("LockNextLevelMenu", false);
            Assert.Equal("LockNextLevelMenu", Visible());
            Assert.Equal(Localization.Get(text), panels["LockNextLevelMenu"].GetComponentInChildren<UILabel>().text);
            panels["LockNextLevelMenu"].SendMessage("OnSkipButtonClick");
            Host.Frame();

            Assert.Equal("SelectLevelMenu", Scene);
        }

        /// <summary>
        /// "?" marks transitions that should stay untouched. A secret-room win goes to
        /// MoreGamesMenu with StartMenu as its back. Collecting all items shows the loading alert,
        /// enters the secret room and sets IsSecretRoom. Otherwise the game goes to
        /// ItemCollectionStatus and records both back targets.
        /// </summary>
        [Theory]
        [InlineData(true, false, "mentor_win_game_text", "MoreGamesMenu", "StartMenu ?")]
        [InlineData(false, true, "mentor_end_with_items", "SecretRoom", "? ?")]
        [InlineData(false, false, "mentor_not_full_end_purchased", "ItemCollectionStatus", "StartMenu MoreGamesMenu")]
        public void WinGameTellsHowTheGameEndedAndProceedsThere(bool secretRoom, bool allItems, string text, string scene, string backs)
        {
            LevelMenus();
            Play();
            GameManager manager = GameManager.Instance;
            manager.IsSecretRoom = secretRoom;
            manager.CollectedItemsCount = allItems ? manager.MaxItemsCount : 0;
            manager.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "?";
            manager.lastTransition[TransitionMenuType.transition_SecretRoom] = "?";

            manager.GameMenuController.OpenMenu("WinGameMenu", false);
            Assert.Equal(Localization.Get(text), panels["WinGameMenu"].GetComponentInChildren<UILabel>().text);
            panels["WinGameMenu"].SendMessage("OnProceedButtonClick");
            AlertUIController alert = Object.FindObjectOfType<AlertUIController>();
            Assert.Equal(allItems, alert != null && alert.MenuState == UIMiniMenuState.state_Loading);
            Host.Frame();

            Assert.Equal(scene, Scene);
            Assert.Equal(secretRoom || allItems, manager.IsSecretRoom);
            Assert.Equal(backs, manager.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] + " " + manager.lastTransition[TransitionMenuType.transition_SecretRoom]);
        }

        [Theory]
        [InlineData(typeof(OptionsMenuController), RuntimePlatform.Android, "StartMenu")]
        [InlineData(typeof(LockNextLevelMenuController), RuntimePlatform.Android, "SelectLevelMenu")]
        [InlineData(typeof(BackButtonController), RuntimePlatform.WSAPlayerARM, "SelectLevelMenu")]
        [InlineData(typeof(BackButtonController), RuntimePlatform.IPhonePlayer, "")]
        public void TheBackKeyLeavesOnlyOnPlatformsThatHaveOne(Type script, RuntimePlatform platform, string scene)
        {
            Boot();
            // The escape key press is only acted on under the platforms listed in the rows. An
            // iPhone build stays in place, while Android and Windows Store ARM builds go back.
            Application.platform = platform;
            Make("Menu", null, script);

            Input.SetKey(KeyCode.Escape, true);
            Host.Frame();

            Assert.Equal(scene, Scene);
        }

        [Theory]
        [InlineData(UIMiniMenuState.state_Purchased, "Purchase successful|You just bought bonus pack 4|alert_success_tile", true)]
        [InlineData(UIMiniMenuState.state_Error, "Purchase failed||alert_error_tile", true)]
        [InlineData(UIMiniMenuState.state_InternetError, "No internet connection||alert_error_tile", true)]
        [InlineData(UIMiniMenuState.state_Loading, "Loading...||alert_default_tile", false)]
        public void AnAlertShowsItsStateOverTheBlackoutAndATapClosesAllButLoading(UIMiniMenuState state, string shown, bool tapCloses)
        {
            AlertUIController alert = Alert();
            alert.purchaseType = PurchaseIDType.Pack4;

            // Each state sets the caption, the text and the background tile together, and keeps
            // the blackout sprite on while the alert is active. The text names the pack only for a
            // purchase.
            alert.SetAlertState(state);
            UISprite blackout = alert.transform.Find("Blackout").GetComponent<UISprite>();
            Assert.Equal(shown, Get<UILabel>(alert, "resultCaption").text + "|" + Get<UILabel>(alert, "text").text + "|" + Get<UISprite>(alert, "background").spriteName);
            Assert.True(alert.gameObject.activeSelf && blackout.enabled);

            Tap(alert);
            Assert.Equal(!tapCloses, alert.gameObject.activeSelf);
            Assert.Equal(!tapCloses, blackout.enabled);
        }

        [Theory]
        [InlineData(1280, 720, 1024)]
        [InlineData(640, 1136, 1136)]
        public void TheUIRootHeightFollowsTheScreenShape(int width, int height, int manualHeight)
        {
            Screen.width = width;
            Screen.height = height;
            // UIController sets the root's height when created. Screen is restored before the
            // assertion so a failure cannot leave a changed size for later tests. Landscape 1280 ×
            // 720 gives 1024, and portrait keeps the screen height of 1136.
            int set = Make("Root", null, typeof(UIRoot), typeof(UIController)).GetComponent<UIRoot>().manualHeight;
            Screen.width = 1280;
            Screen.height = 720;
            Assert.Equal(manualHeight, set);
        }

        [Theory]
        [InlineData("English", ButtonUIController.ButtonType.BaseButton, "200 60 30 0")]
        [InlineData("Russian", ButtonUIController.ButtonType.SpecialButton2, "240 60 26 20")]
        public void ButtonsTakeTheirSizeFromTheFontConfigOfTheLanguage(string language, ButtonUIController.ButtonType type, string size)
        {
            Localization.language = language;
            GameObject go = Make("Button", null, typeof(BoxCollider));
            UISprite background = Make("Background", go.transform, typeof(UISprite)).GetComponent<UISprite>();
            UILabel label = Make("Label", go.transform, typeof(UILabel)).GetComponent<UILabel>();
            ButtonUIController button = go.AddComponent<ButtonUIController>();
            button.buttonType = type;
            button.shiftPositionVector = ButtonUIController.ShiftPositionVector.Right;
            // The button reads its size from the language's font configuration during the frame.
            // The language is reset to English before asserting so later tests always see English.
            Host.Frame();
            Localization.language = "English";

            Assert.Equal(size, background.width + " " + go.GetComponent<BoxCollider>().size.y + " " + label.fontSize + " " + go.transform.localPosition.x);
        }

        [Theory]
        [InlineData("true", "2024-05-06")]
        [InlineData("false", null)]
        public void TheBuildDateIsDrawnOnlyWhenTheSettingsSaySo(string show, string drawn)
        {
            Directory.CreateDirectory(Path.Combine(DataFolder, "ApplicationSettings"));
            File.WriteAllText(Path.Combine(DataFolder, "ApplicationSettings", "BuildDate.xml"), "<BuildDate Date=\"2024-05-06\" Show=\"" + show + "\" />");

            // The component is found by name in the Game assembly. It reads the settings file
            // written above and draws the date label only when Show is true.
            Make("BuildDate", null, Type.GetType("BuildDateComponent, Game"));
            Host.Frame();

            Assert.Equal(drawn, GUI.drawnLabels.SingleOrDefault());
        }
    }
}
