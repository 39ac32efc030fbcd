/*
 * Tests collecting bonus items and using the count. A tap saves the item, removes the piece and
 * sends a sign off; the HUD count and slots update later. Collected items are removed when the
 * level loads, and the status panel and status scene either offer the buy panel or enter the
 * secret room. The constructor builds one scene that every test shares. Each test sets
 * GameManager's collected count before or after Play, and the assertions follow from that count.
 */
using System;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// A level with a bonus item (a scarab whose tap runs AddItemAndRemoveObject), the inventory bar
    /// the sign flies to, and the HUD: the items count caption, five item slots, the item button
    /// and the items status panel of the in-game menu.
    /// </summary>
    public class ItemsTests : LevelTest
    {
        private readonly GameLocation room;
        private readonly GameplayObject scarab;
        private readonly UILabel count;
        /// <summary>
        /// Slots() reads these in index order, so slot i is the ith character of the string it
        /// builds.
        /// </summary>
        private readonly UISprite[] slots = new UISprite[5];
        private readonly GameObject statusPanel;
        private readonly ItemsBuyMenuController statusMenu;
        private readonly GameObject buyPanel;

        public ItemsTests()
        {
            room = Location<GameLocation>("Room", null, true);
            scarab = Piece("Scarab", room, 200, 100);
            Make("Inventory", uiRoot.transform).tag = "Inventory";
            count = Make("Count", level.transform, typeof(UILabel), typeof(UIItemsCountCaptionController)).GetComponent<UILabel>();
            CollectedItemsUI items = Make("Items", level.transform).AddComponent<CollectedItemsUI>();
            // The private items list is read by field name and filled with the five slot items, so
            // the collected-items UI drives exactly these slots, first to last.
            System.Collections.Generic.List<CollectedItem> list = Get<System.Collections.Generic.List<CollectedItem>>(items, "items");
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = Make("Slot" + i, items.transform, typeof(UISprite)).GetComponent<UISprite>();
                list.Add(slots[i].gameObject.AddComponent<CollectedItem>());
            }

            InGameMenuController menu = Make("Menu", level.transform).AddComponent<InGameMenuController>();
            Set(menu, "backgroundPanel", Make("Background", menu.transform, typeof(UIPanel)).GetComponent<UIPanel>());
            menu.gameplayOptionsMenu = Make("GameplayOptionsMenu", menu.transform, typeof(UIPanel)).GetComponent<UIPanel>();
            statusPanel = Make("ScarabsStatus", menu.transform, typeof(UIPanel));
            menu.scarabsStatus = statusPanel.GetComponent<UIPanel>();
            Make("Caption", statusPanel.transform, typeof(UILabel), typeof(ItemsMenuCaptionController));
            ItemController[] signs = new ItemController[5];
            for (int i = 0; i < signs.Length; i++)
            {
                signs[i] = Make("Item" + i, statusPanel.transform).AddComponent<ItemController>();
                Set(signs[i], "ownItemSprite", Make("Own", signs[i].transform, typeof(UISprite)).GetComponent<UISprite>());
                Set(signs[i], "signItemSprite", Make("Sign", signs[i].transform, typeof(UISprite)).GetComponent<UISprite>());
            }
            // The signs go into the opening controller's private itemsMas array in creation order,
            // which is also the child order the status test walks.
            Set(Make("Signs", statusPanel.transform).AddComponent<ItemsOpeningUIController>(), "itemsMas", signs);
            statusMenu = statusPanel.AddComponent<ItemsBuyMenuController>();
            buyPanel = Make("BuyPanel", statusPanel.transform);
            buyPanel.SetActive(false);
            Set(statusMenu, "buyObject", buyPanel);
            // The buy controller's alert is an instance of the Alerts/AlertPrefab resource,
            // parented under the status panel so it is inactive whenever the panel is.
            statusPanel.AddComponent<ItemsBuyController>().alert = ((GameObject)Object.Instantiate(Resources.Load("Alerts/AlertPrefab", typeof(GameObject)), statusPanel.transform)).GetComponent<AlertUIController>();
            statusPanel.SetActive(false);
        }

        /// <summary>
        /// The item action as the level's scene file holds it: the engine enables it with its
        /// target already set.
        /// </summary>
        private static AddItemAndRemoveObject Item(GameplayObject target)
        {
            // Passing nonPublic true lets Activator build the action without a public
            // parameterless constructor; the method returns the Object.Instantiate clone, not this
            // built asset.
            AddItemAndRemoveObject asset = (AddItemAndRemoveObject)Activator.CreateInstance(typeof(AddItemAndRemoveObject), true);
            asset.ActionObject = target;
            return Object.Instantiate(asset);
        }

        private string Slots()
        {
            // Each slot's alpha is appended as text, 0 when empty and 1 when lit, so two collected
            // items read "11000".
            string shown = "";
            foreach (UISprite slot in slots)
            {
                shown += slot.alpha;
            }
            return shown;
        }

        /// <summary>
        /// A tap saves the item at once, but the in-memory count and the HUD catch up only once the
        /// sign is gone. Trace: tap scarab, one frame: saved count 1 and GameManager still 0. Tap
        /// beetle: saved count 2. After 1.1 seconds the sign is destroyed, the count is 2 and the
        /// first two slots are lit.
        /// </summary>
        [Fact]
        public void ACollectedItemIsSavedFliesToTheCornerAndRaisesTheCount()
        {
            Set(scarab, "operationsList", new System.Collections.Generic.List<GameplayOperation> { Op(GameplayEvent.SimpleClick, Item(scarab)) });
            GameplayObject beetle = Piece("Beetle", room, -200, 100);
            Set(beetle, "operationsList", new System.Collections.Generic.List<GameplayOperation> { Op(GameplayEvent.SimpleClick, Item(beetle)) });
            Play();
            Assert.Equal("0 00000", count.text + " " + Slots());
            int id = scarab.ID.ID;

            Tap(scarab);
            // Looked up right after the tap, before any frame, so the sign clone is found while it
            // exists.
            GameObject sign = GameObject.Find("ItemSignPrefab(Clone)");
            Host.Frame();

            Assert.Contains("<ItemID>" + id + "</ItemID>", ReadSaved("UserSettings/CollectedItems.xml"));
            Assert.Contains("collecteditemscount=\"1\"", ReadSaved("UserSettings/UserData.xml"));
            // Unity's overloaded == reports a destroyed object as null, which is how removal is
            // checked here and in the tests below.
            Assert.True(scarab == null);
            Assert.Equal(0, GameManager.Instance.CollectedItemsCount);
            Assert.NotNull(sign);

            Tap(beetle);
            Assert.Contains("collecteditemscount=\"2\"", ReadSaved("UserSettings/UserData.xml"));
            Host.Run(1.1f);
            Assert.True(sign == null);
            Assert.Equal(2, GameManager.Instance.CollectedItemsCount);
            Assert.Equal("2 11000", count.text + " " + Slots());
        }

        /// <summary>
        /// Rows: an id saved before Play removes the piece at load even with count 1. Count 4 with
        /// nothing saved keeps it, and count 5 removes it. A count raised to MaxItemsCount after
        /// Play removes it on the next frame.
        /// </summary>
        [Theory]
        [InlineData("recorded", 1, true)]
        [InlineData("none", 4, false)]
        [InlineData("none", 5, true)]
        [InlineData("bought", 1, true)]
        public void AnItemIsRemovedWhenTheLevelLoadsOnceCollectedOrWhenTheLastItemComesIn(string item, int collected, bool removed)
        {
            GameManager.Instance.CollectedItemsCount = collected;
            if (item == "recorded")
            {
                // Writing the scarab's id into the stored item settings before Play makes the
                // level start with it listed as collected.
                ItemSettings settings = (ItemSettings)SettingsSystem.UserSettings.Get(typeof(ItemSettings));
                settings.AddID(scarab.ID.ID);
                SettingsSystem.UserSettings.Set(settings);
            }
            Set(scarab, "operationsList", new System.Collections.Generic.List<GameplayOperation> { Op(GameplayEvent.SimpleClick, Item(scarab)) });
            Play();

            if (item == "bought")
            {
                GameManager.Instance.CollectedItemsCount = GameManager.Instance.MaxItemsCount;
            }
            Host.Frame();

            Assert.Equal(removed, scarab == null);
        }

        /// <summary>
        /// Two collected items show the first two signs and the buy caption, and the item button
        /// then opens the buy panel. Five show every sign, and the same click sets the secret-room
        /// flag and, after a frame, loads the SecretRoom scene.
        /// </summary>
        [Theory]
        [InlineData(2, "Buy the missing items to unlock", "TTFFF", true)]
        [InlineData(5, "All items collected", "TTTTT", false)]
        public void TheStatusPanelShowsTheItemsAndOpensTheSecretRoomOnlyWithAllCollected(int collected, string caption, string signs, bool buy)
        {
            GameManager.Instance.CollectedItemsCount = collected;
            Play();

            // The HUD controller is made here after Play; its item button click is what opens and
            // fills the status panel.
            Make("HUD", level.transform).AddComponent<UIGamePlayPanelController>().OnItemButtonClick();
            string shown = "";
            // Children come back in hierarchy order, Item0 to Item4, so the T/F string lines up
            // with the signs made in the constructor.
            foreach (ItemController item in statusPanel.GetComponentsInChildren<ItemController>())
            {
                shown += item.GetSignItemSprite().enabled ? "T" : "F";
            }
            Assert.Equal(caption, statusPanel.GetComponentInChildren<ItemsMenuCaptionController>().GetComponent<UILabel>().text);
            Assert.Equal(signs, shown);

            statusMenu.OnItemButtonClick();
            Host.Frame();

            Assert.Equal(buy, buyPanel.activeSelf);
            Assert.Equal(!buy, GameManager.Instance.IsSecretRoom);
            Assert.Equal(!buy, SceneManager.GetActiveScene().name == "SecretRoom");
        }

        /// <summary>
        /// The status scene menu is built here rather than in the constructor. With two collected,
        /// the screen tap shows the buy panel and hides back. With five it keeps back shown and
        /// enters the secret room, whose scene becomes active only after a further frame.
        /// </summary>
        [Theory]
        [InlineData(2, true)]
        [InlineData(5, false)]
        public void ATapOnTheItemsStatusSceneOffersTheMissingItemsOrEntersTheSecretRoom(int collected, bool buy)
        {
            GameManager.Instance.CollectedItemsCount = collected;
            SecretRoomMenuController status = Make("ItemCollectionStatus", uiRoot.transform).AddComponent<SecretRoomMenuController>();
            GameObject back = Make("Back", status.transform);
            Set(status, "backButton", back);
            Set(status, "buyObject", Make("BuyPanel", status.transform));
            Host.Frame();

            status.OnScreenClick();
            Assert.Equal(buy, status.GetBuyPanel().activeSelf);
            Assert.Equal(!buy, back.activeSelf);
            Host.Frame();

            Assert.Equal(!buy, GameManager.Instance.IsSecretRoom);
            Assert.Equal(!buy, SceneManager.GetActiveScene().name == "SecretRoom");
        }
    }
}
