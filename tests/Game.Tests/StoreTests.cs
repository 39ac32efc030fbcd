/*
 * Tests purchases made from the bonus menu and the items buy panel. The constructor hosts pack_3
 * and boots, then instantiates one alert from its prefab and wires it, by public fields and by
 * Set, into the bonus menu, four pack tiles, the all-in package and the items controllers. Each
 * test sets up StandInStore (allowed, owned or cancelled purchases) or cuts the network, then
 * presses a button through Tap. It reads the outcome from the alert's state and text, the tile
 * captions and states, and Saved, which sums up the saved XML in a short form such as "1000 true
 * 0".
 */
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The bonus menu scene (three pack tiles, the all-in package, the remove-ads and restore
    /// buttons, one alert) and the items buy panel, against the store stand-in. Pack 3 is hosted,
    /// with its bundle file saved.
    /// </summary>
    public class StoreTests : GameTest
    {
        private readonly GameObject root;
        private readonly AlertUIController alert;
        private readonly BonusMenuController menu;
        private readonly PackUIController pack1;
        private readonly GameObject allIn;
        private readonly UILabel adLabel;
        private readonly ItemsBuyController items;

        public StoreTests()
        {
            root = UiRoot();
            HostPack("pack_3");
            Boot();
            // One alert is shared by every controller, so each outcome, whichever button caused
            // it, shows up in alert.MenuState and its text label.
            alert = ((GameObject)Object.Instantiate(Resources.Load("Alerts/AlertPrefab", typeof(GameObject)), root.transform)).GetComponent<AlertUIController>();
            menu = Make("BonusMenu", root.transform).AddComponent<BonusMenuController>();
            Set(menu, "alert", alert);
            // Only pack1 and the all-in object are kept in fields; tests reach the other tiles
            // through Get on the menu's private fields.
            pack1 = Tile("Pack1", PurchaseIDType.Pack1);
            Set(menu, "pack1Item", pack1);
            Set(menu, "pack2Item", Tile("Pack2", PurchaseIDType.Pack2));
            Set(menu, "pack3Item", Tile("Pack3", PurchaseIDType.Pack3));
            Set(menu, "pack4Item", Tile("Pack4", PurchaseIDType.Pack4));
            allIn = Make("AllIn", menu.transform);
            AllInPackageUIController allInUI = allIn.AddComponent<AllInPackageUIController>();
            allInUI.caption = Label("Caption", allIn);
            allInUI.text1 = Label("Text1", allIn);
            allInUI.text2 = Label("Text2", allIn);
            // The all-in package gets its own download status controller as a child, found by the
            // private field name downloadController.
            Set(allInUI, "downloadController", Make("Download", allIn.transform, typeof(DownloadStatusUIController)).GetComponent<DownloadStatusUIController>());
            AllInPackageUIClickController allInClick = allIn.AddComponent<AllInPackageUIClickController>();
            allInClick.bonusMenu = menu;
            allInClick.allIntUIController = allInUI;
            allInClick.alert = alert;
            Set(menu, "allInPackage", allInUI);
            // The remove-ads label is a direct child of the menu. Its text shows whether ads were
            // removed.
            adLabel = Label("RemoveAdsLabel", menu.gameObject);
            Set(menu, "adButtonLabel", adLabel);

            GameObject itemsMenu = Make("ItemsBuyMenu", root.transform);
            ItemsBuyMenuController itemsMenuController = itemsMenu.AddComponent<ItemsBuyMenuController>();
            // The buy panel object is handed to the menu controller before the items controller is
            // linked to it.
            Set(itemsMenuController, "buyObject", Make("BuyPanel", itemsMenu.transform));
            items = itemsMenu.AddComponent<ItemsBuyController>();
            items.alert = alert;
            Set(items, "controller", itemsMenuController);
            Set(items, "itemsOpening", Make("Items", itemsMenu.transform, typeof(ItemsOpeningUIController)).GetComponent<ItemsOpeningUIController>());
            // One frame runs after all the wiring, so the new components have started before any
            // test presses a button.
            Host.Frame();
        }

        private static UILabel Label(string name, GameObject parent)
        {
            return Make(name, parent.transform, typeof(UILabel)).GetComponent<UILabel>();
        }

        private PackUIController Tile(string name, PurchaseIDType type)
        {
            GameObject go = Make(name, menu.transform, typeof(UIButton));
            PackUIController tile = go.AddComponent<PackUIController>();
            tile.purchaseType = type;
            // Each name is both the child object's name and the private field on the tile that
            // receives its UISprite.
            foreach (string sprite in new[] { "frame_tile", "frame_left", "frame_right", "background", "sign", "packImage" })
            {
                Set(tile, sprite, Make(sprite, go.transform, typeof(UISprite)).GetComponent<UISprite>());
            }
            tile.caption = Label("Caption", go);
            PackUIClickController click = go.AddComponent<PackUIClickController>();
            // The bonus menu is optional on a tile; Pack1's stands without one.
            click.bonusMenu = type == PurchaseIDType.Pack1 ? null : menu;
            click.pUIController = tile;
            click.alert = alert;
            return tile;
        }

        /// <summary>
        /// The player's tap on a store button, then frames until the internet check has answered
        /// and the alert has left Loading (a real ping of this machine).
        /// </summary>
        private void Tap(string button)
        {
            // An unknown name presses nothing. The wait below still runs and ends at once if the
            // alert is not loading.
            switch (button)
            {
                case "pack1": pack1.gameObject.SendMessage("OnClick"); break;
                case "allin": allIn.SendMessage("OnClick"); break;
                case "removeads": menu.OnRemoveAdsButtonClick(); break;
                case "items": items.OnClick(); break;
                case "restore": menu.OnRestoreButtonClick(); break;
            }
            // Frames run until the alert leaves Loading. If the alert never entered Loading, the
            // condition already holds and no frame runs.
            FramesUntil(() => alert.MenuState != UIMiniMenuState.state_Loading);
        }

        /// <summary>
        /// What the game has saved: packs 1-4 open (1/0), the ads flag and the collected items.
        /// </summary>
        private static string Saved()
        {
            // Builds one digit per pack_1 to pack_4 entry, in file order. bool.Parse takes "true"
            // or "True" in any case, so only pack_1 open gives "1000".
            string packs = "";
            foreach (Match m in Regex.Matches(ReadSaved("UserSettings/PackConfig.xml"), "packNameKey=\"pack_[1-4]\" isPackOpen=\"(\\w+)\""))
            {
                packs += bool.Parse(m.Groups[1].Value) ? "1" : "0";
            }
            // Appends the isadenable value as the file writes it and the collected item count. For
            // example, bought items with ads left on give "0000 true 5".
            return packs + " " + Regex.Match(ReadSaved("UserSettings/UserPrefs.xml"), "isadenable=\"(\\w+)\"").Groups[1].Value
                + " " + GameManager.Instance.CollectedItemsCount;
        }

        [Fact]
        public void BuyingALockedPackUnlocksItAndItsNextTapOpensItsLevels()
        {
            StandInStore.AllowPurchase("bonuspack1");

            Tap("pack1");

            Assert.Equal(UIMiniMenuState.state_Purchased, alert.MenuState);
            // The alert text confirms which pack was bought, and the tile caption changes to
            // Purchased.
            Assert.Equal("You just bought bonus pack 1", Get<UILabel>(alert, "text").text);
            Assert.Equal("Purchased", pack1.caption.text);
            Assert.Equal("1000 true 0", Saved());

            // The first click dismisses the alert. The second click lands on a tile that is now
            // purchased, so it opens the level list instead of buying.
            alert.gameObject.SendMessage("OnClick");
            pack1.gameObject.SendMessage("OnClick");
            Host.Frame();
            Assert.False(alert.gameObject.activeSelf);
            Assert.Equal("SelectLevelMenu", SceneManager.GetActiveScene().name);
            // The level list is told to start at pack 1, level 0, given as a full index.
            Assert.Equal(PackConfigManager.Instance.GetFullIndex(1, 0), GameManager.Instance.forcedUIStartLevelIndex);
        }

        [Fact]
        public void BuyingAHostedPackLoadsItsBundle()
        {
            StandInStore.AllowPurchase("bonuspack3");

            Get<PackUIController>(menu, "pack3Item").gameObject.SendMessage("OnClick");
            // The bundle arrives over several frames, so frames run until at least one pack is
            // listed as loaded.
            FramesUntil(() => LoadedPacks.Count > 0);

            Assert.Contains("pack_3", LoadedPacks);
            // The download panel is found by its instantiated clone name. Its first two labels, in
            // child order, must read the localized download word and the pack name.
            UILabel[] labels = GameObject.Find("DownloadPack(Clone)").GetComponentsInChildren<UILabel>(true);
            Assert.Equal(Localization.Get("download") + " " + Localization.Get("pack_3"), labels[0].text + " " + labels[1].text);
            Assert.Equal(UIMiniMenuState.state_Purchased, alert.MenuState);
        }

        [Theory]
        [InlineData("allin", "allinpackage", false, UIMiniMenuState.state_Purchased, "All bonus packs are yours. Enjoy!", "1111 false 0")]
        [InlineData("removeads", "removeads", false, UIMiniMenuState.state_Purchased, "Ads are removed. Thank you!", "0000 false 0")]
        [InlineData("items", "item5", false, UIMiniMenuState.state_Purchased, "All items are yours. The secret room is open!", "0000 true 5")]
        [InlineData("pack1", "bonuspack1", true, UIMiniMenuState.state_Close, "", "1000 true 0")]
        [InlineData("allin", "allinpackage", true, UIMiniMenuState.state_Close, "", "1111 false 0")]
        [InlineData("removeads", "removeads", true, UIMiniMenuState.state_Close, "", "0000 false 0")]
        [InlineData("items", "item5", true, UIMiniMenuState.state_Purchased, "All items are yours. The secret room is open!", "0000 true 5")]
        public void ABoughtOrAlreadyOwnedProductIsApplied(string button, string product, bool owned, UIMiniMenuState shown, string text, string saved)
        {
            // An owned product goes through the restore path. For pack1, all-in and remove-ads
            // this closes the alert with empty text, but items still shows Purchased, as the data
            // rows expect.
            if (owned)
            {
                StandInStore.MarkOwned(product);
            }
            else
            {
                StandInStore.AllowPurchase(product);
            }

            Tap(button);

            Assert.Equal(shown, alert.MenuState);
            Assert.Equal(text, Get<UILabel>(alert, "text").text);
            Assert.Equal(saved, Saved());
            // saved[0] and saved[3] are the pack_1 and pack_4 digits. For "1111 false 0" both
            // tiles must show Purchased; for "0000 true 5" both stay locked.
            Assert.Equal(saved[0] == '1' ? UIPackState.pack_Purchased : UIPackState.pack_Lock, pack1.GetPackState());
            Assert.Equal(saved[3] == '1' ? UIPackState.pack_Purchased : UIPackState.pack_Lock, Get<PackUIController>(menu, "pack4Item").GetPackState());
        }

        [Theory]
        [InlineData("pack1", "unpaid", UIMiniMenuState.state_Error)]
        [InlineData("allin", "unpaid", UIMiniMenuState.state_Error)]
        [InlineData("removeads", "unpaid", UIMiniMenuState.state_Error)]
        [InlineData("items", "unpaid", UIMiniMenuState.state_Error)]
        [InlineData("pack1", "cancel", UIMiniMenuState.state_Close)]
        [InlineData("pack1", "offline", UIMiniMenuState.state_InternetError)]
        [InlineData("allin", "offline", UIMiniMenuState.state_InternetError)]
        [InlineData("removeads", "offline", UIMiniMenuState.state_InternetError)]
        [InlineData("items", "offline", UIMiniMenuState.state_InternetError)]
        [InlineData("restore", "offline", UIMiniMenuState.state_InternetError)]
        public void AnUnpaidCancelledOrOfflineTapChangesNothing(string button, string condition, UIMiniMenuState shown)
        {
            // "unpaid" sets up nothing, so the product is neither allowed nor owned and the store
            // answers with an error.
            if (condition == "cancel")
            {
                StandInStore.CancelPurchase("bonuspack1");
            }
            if (condition == "offline")
            {
                // With no reachability, the internet check fails before any purchase starts. The
                // restore button is tested only this way.
                Application.internetReachability = NetworkReachability.NotReachable;
            }

            Tap(button);

            Assert.Equal(shown, alert.MenuState);
            // "0000 true 0" is the untouched starting state: no packs open, ads on, no items.
            Assert.Equal("0000 true 0", Saved());
            Assert.Equal("Bonus pack 1", pack1.caption.text);
        }

        [Theory]
        [InlineData(RuntimePlatform.IPhonePlayer, true)]
        [InlineData(RuntimePlatform.Android, true)]
        [InlineData(RuntimePlatform.IPhonePlayer, false)]
        public void RestoreClosesTheAlertAndRefreshesTheMenu(RuntimePlatform platform, bool storeReady)
        {
            Application.platform = platform;
            if (!storeReady)
            {
                // Clearing the private static store controller makes the restore run with no store
                // ready. The alert must still close.
                typeof(UnityIapCore.Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            // Pack 2 is unlocked outside the store, so its Purchased caption after the restore
            // shows that the menu was refreshed.
            PackConfigManager.Instance.UnlockPack(2);

            Tap("restore");

            Assert.Equal(UIMiniMenuState.state_Close, alert.MenuState);
            Assert.Equal("Purchased", Get<PackUIController>(menu, "pack2Item").caption.text);
        }

        [Fact]
        public void ACompletedPurchaseReachesTheGameThroughThePurchaseProvider()
        {
            StandInStore.AllowPurchase("bonuspack2");
            int successes = 0;

            // Both calls buy pack 2, the first with no callbacks. The callback count of 1 shows
            // that only the second call's callback ran and that a null callback was skipped.
            GameManager.Instance.PurchaseHelper.MakePurchase(PurchaseIDType.Pack2, null, null);
            GameManager.Instance.PurchaseHelper.MakePurchase(PurchaseIDType.Pack2, () => successes++, null);

            // Only the pack_2 digit is set. The ads flag and item count are unchanged.
            Assert.Equal("0100 true 0", Saved());
            Assert.Equal(1, successes);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheBonusMenuShowsThePacksAllInAndAdsAndFollowsTheAdsFlag(bool allBought)
        {
            // Unlocking packs 1 to 3 and turning ads off is the state in which the all-in package
            // counts as purchased and the ads label reads Ads removed.
            if (allBought)
            {
                PackConfigManager.Instance.UnlockPack(1);
                PackConfigManager.Instance.UnlockPack(2);
                PackConfigManager.Instance.UnlockPack(3);
                GameManager.Instance.bIsAdsEnabled = false;
            }

            Assert.Equal(allBought ? "Purchased" : "Bonus pack 1", pack1.caption.text);
            Assert.Equal(allBought ? UIPackageInState.packageIn_Purchased : UIPackageInState.packageIn_Lock, allIn.GetComponent<AllInPackageUIController>().GetPackageInState());
            Assert.Equal(allBought ? "Ads removed" : "Remove ads", adLabel.text);
        }

        [Fact]
        public void RemovingAdsHidesTheBannerAndMovesTheAdDependentUi()
        {
            IronSource.Reset();
            // The scene is built inactive, so the ad initializer, banner panel and sized content
            // all exist before any of them starts when it is activated.
            GameObject scene = Make("Scene", root.transform);
            scene.SetActive(false);
            Make("IronSource", scene.transform, typeof(IronSourceInitializer));
            UISprite bannerBackground = Make("BannerBackground", scene.transform, typeof(UISprite)).GetComponent<UISprite>();
            Set(scene.AddComponent<AdPanelController>(), "adBanerBG", bannerBackground);
            Transform content = Make("Content", scene.transform, typeof(UISizeWithAdController)).transform;
            scene.SetActive(true);
            Host.Frame();

            Assert.True(IronSource.Agent.BannerShown);
            // While the banner shows, its background is anchored at 100, and the content is scaled
            // to 0.9 and raised by 50.
            Assert.Equal(100, bannerBackground.topAnchor.absolute);
            Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f), content.localScale);
            Assert.Equal(50f, content.localPosition.y);

            // Restoring an owned remove-ads product is enough to hide the banner, disable its
            // background, move the anchor to -3, and return the content to scale 1 at height 0.
            StandInStore.MarkOwned("removeads");
            Tap("removeads");

            Assert.False(IronSource.Agent.BannerShown);
            Assert.Equal(-3, bannerBackground.topAnchor.absolute);
            Assert.False(bannerBackground.enabled);
            Assert.Equal(Vector3.one, content.localScale);
            Assert.Equal(0f, content.localPosition.y);
            Assert.Equal("Ads removed", adLabel.text);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AVideoAdAlwaysEndsInItsCallbackWithTheMusicBack(bool adsOn)
        {
            GameManager.Instance.bIsAdsEnabled = adsOn;
            int calls = 0;

            // The callback must run exactly once within a frame, with ads on or off, and the music
            // must be unmuted and no VideoAD object left afterwards.
            GameManager.Instance.ShowUnityAds(() => calls++);
            Host.Frame();

            Assert.Equal(1, calls);
            Assert.False(GameManager.Instance.AudioManager.MuteMusic);
            Assert.Null(GameObject.Find("VideoAD"));
        }
    }
}
