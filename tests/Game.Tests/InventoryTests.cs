using System.Collections.Generic;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A level with a root room and the inventory bar as the scene holds it: "Inventory" (tagged)
    /// with Inventory, InventoryCellBuilder (background, caption, cell prefab) and
    /// InventoryObjectsManager; the items are hidden sprites with a collider under it; the
    /// full-inventory hint is an inactive tappable sprite.
    /// </summary>
    public class InventoryTests : LevelTest
    {
        private readonly GameLocation room;
        private readonly GameObject bar;
        private readonly GameObject hint;
        private readonly InventoryObjectsManager manager;

        public InventoryTests()
        {
            room = Location<GameLocation>("Room", isRoot: true);
            // The hint starts inactive under the UI root, and only a full bar turns it on.
            hint = Make("FullInventoryMentor", uiRoot.transform, typeof(UISprite), typeof(BoxCollider), typeof(FullInventoryMentorController));
            hint.SetActive(false);

            GameObject prefabs = Make("Prefabs", null);
            // The holder is inactive so the cell template never runs as a live cell; the bar makes
            // its cells from it.
            prefabs.SetActive(false);
            GameObject cell = Make("Cell", prefabs.transform, typeof(UISprite), typeof(BoxCollider));
            UICellItemController cellController = cell.AddComponent<UICellItemController>();
            Set(cellController, "cellSprite", cell.GetComponent<UISprite>());
            Set(cellController, "leftCellSprite", Make("Left", cell.transform, typeof(UISprite)).GetComponent<UISprite>());
            Set(cellController, "rightCellSprite", Make("Right", cell.transform, typeof(UISprite)).GetComponent<UISprite>());

            bar = Make("Inventory", level.transform);
            bar.tag = "Inventory";
            Inventory inventory = Set(bar.AddComponent<Inventory>(), "fullInventoryMentor", hint);
            InventoryCellBuilder builder = bar.AddComponent<InventoryCellBuilder>();
            Set(builder, "backgroundPanel", Make("Background", bar.transform, typeof(UISprite)).GetComponent<UISprite>());
            Set(builder, "topCaption", Make("Caption", bar.transform, typeof(UILabel), typeof(UIInventoryCaptionController)).GetComponent<UILabel>());
            Set(builder, "cellPrefab", cell);
            manager = bar.AddComponent<InventoryObjectsManager>();
            Set(manager, "_inventory", inventory);
            Set(manager, "_cellBuilder", builder);
        }

        private InventoryObject Item(string name)
        {
            GameObject go = Make(name, bar.transform, typeof(UISprite), typeof(BoxCollider));
            // Items start with their sprite off, so IsVisible is false until they are taken.
            go.GetComponent<UISprite>().enabled = false;
            return go.AddComponent<InventoryObject>();
        }

        private static GameplayOperation Take(InventoryObject item, bool selectWhenFinish = false)
        {
            // selectWhenFinish selects the item once its flight into the cell ends.
            return Op(GameplayEvent.SimpleClick, Act<AddObjectToInventory>(a => { a.ActionObject = item; a.selectWhenFinish = selectWhenFinish; }), true);
        }

        private UICellItemController Cell(int index)
        {
            return Get<List<UICellItemController>>(manager, "cellList")[index];
        }

        private string Look(int cell)
        {
            return Cell(cell).GetComponent<UISprite>().spriteName;
        }

        private void AssertInCell(InventoryObject item, int cell)
        {
            Assert.Same(item, Cell(cell).GetObjectFromCell());
            // Positions after the flight are compared within a small tolerance rather than
            // exactly.
            Assert.True(Vector3.Distance(Cell(cell).transform.position, item.transform.position) < 0.001f);
        }

        [Fact]
        public void TappingASceneObjectFliesItsItemIntoTheFirstFreeCell()
        {
            InventoryObject key = Item("Key");
            GameplayObject shelf = Piece("Shelf", room, 300f, 200f, Take(key, true));
            Play();

            Tap(shelf);
            // One frame in, the item is already visible and listed but still flying. It is nearer
            // the shelf than its cell, the cell still shows empty, and the shelf's operation is
            // used up.
            Host.Frame();

            Assert.True(key.IsVisible);
            Assert.Equal(new[] { key }, Inventory.Instance.AddedInventoryObjects);
            Assert.Equal("cell_empty_tile", Look(0));
            Assert.True(Vector3.Distance(shelf.transform.position, key.transform.position) < Vector3.Distance(Cell(0).transform.position, key.transform.position));
            Assert.Empty(shelf.OperationsList);
            // A tap on the cell during the flight selects nothing.
            Tap(Cell(0));
            Assert.Null(Inventory.Instance.SelectedObject);

            // After 0.5 s the flight has ended and selectWhenFinish has selected the item.
            Host.Run(0.5f);
            AssertInCell(key, 0);
            Assert.Equal("cell_selected_tile", Look(0));
            Assert.Same(key, Inventory.Instance.SelectedObject);
        }

        [Fact]
        public void TheInventoryWorksFromItsFirstUseWithoutTheInitializerAndReinitSubscribesOnce()
        {
            InventoryObject key = Item("Key");
            GameplayObject shelf = Piece("Shelf", room, 0f, 0f, Take(key));
            // Without the Initializer the inventory must still set itself up on first use.
            Object.DestroyImmediate(level.transform.Find("Initializer").gameObject);
            Play();

            Tap(shelf);
            // Reinit during the flight must not subscribe a second time, because a doubled handler
            // would select and then deselect on one tap.
            Inventory.Instance.Reinit();
            Host.Run(0.5f);
            Tap(key);

            Assert.Same(key, Inventory.Instance.SelectedObject);
            Assert.Equal("cell_selected_tile", Look(0));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AFullInventoryShowsTheHintAndStopsTheChainTillATapClosesIt(bool removeAndAdd)
        {
            var six = new List<GameplayOperation>();
            // Six items fill the bar, so the seventh take fails.
            for (int i = 0; i < 6; i++)
            {
                six.Add(Take(Item("Item" + i)));
            }
            GameplayObject chest = Piece("Chest", room, 0f, 0f, six.ToArray());
            InventoryObject extra = Item("Extra");
            GameplayObject vase = Piece("Vase", room, 200f, 0f);
            GameplayAction take = removeAndAdd
                ? (GameplayAction)Act<RemoveObjectAndAddObjectToInventory>(a => { a.RemoveObject = vase; a.AddObject = extra; })
                : Act<AddObjectToInventory>(a => a.ActionObject = extra);
            // The take comes before the HideAction on the vase. A stopped chain therefore shows as
            // the vase still visible with both operations left.
            Set(vase, "operationsList", new List<GameplayOperation> { Op(GameplayEvent.SimpleClick, take, true), Op(GameplayEvent.SimpleClick, Act<HideAction>(a => a.ActionObject = vase)) });
            Play();
            Tap(chest);

            Tap(vase);
            Host.Frame();

            Assert.True(hint.activeInHierarchy);
            Assert.False(extra.IsVisible);
            Assert.Equal(6, Inventory.Instance.AddedInventoryObjects.Length);
            Assert.True(vase != null && vase.IsVisible);
            Assert.Equal(2, vase.OperationsList.Length);

            // A tap on the hint closes it.
            Tap(hint.transform);
            Assert.False(hint.activeInHierarchy);
        }

        [Fact]
        public void TappingAnItemOrItsCellSelectsItAndOnlyOneStaysSelected()
        {
            InventoryObject key = Item("Key");
            InventoryObject coin = Item("Coin");
            GameplayObject shelf = Piece("Shelf", room, 0f, 0f, Take(key), Take(coin));
            Play();
            Tap(shelf);
            Host.Run(0.5f);

            Tap(key);
            Assert.Same(key, Inventory.Instance.SelectedObject);
            Assert.Equal("cell_selected_tile", Look(0));

            // Selecting another cell drops the first selection. Tapping the selected cell again
            // clears it.
            Tap(Cell(1));
            Assert.Same(coin, Inventory.Instance.SelectedObject);
            Assert.False(key.IsSelected);
            Assert.Equal(new[] { "cell_full_tile", "cell_selected_tile" }, new[] { Look(0), Look(1) });

            Tap(Cell(1));
            Assert.Null(Inventory.Instance.SelectedObject);
            Assert.False(coin.IsSelected);
            Assert.Equal("cell_full_tile", Look(1));
        }

        [Fact]
        public void SceneActionsSelectAnItemAndAnyTapOnTheWallDropsIt()
        {
            InventoryObject key = Item("Key");
            GameplayObject shelf = Piece("Shelf", room, 0f, 0f, Take(key));
            GameplayObject lamp = Piece("Lamp", room, 100f, 0f, Op(GameplayEvent.SimpleClick, Act<SelectObjectInInventory>(a => a.ActionObject = key)));
            // AnyClick lets the wall deselect whatever item is held.
            GameplayObject wall = Piece("Wall", room, 200f, 0f, Op(GameplayEvent.AnyClick, Act<DeselectObjectInInventory>()));
            Play();
            Tap(shelf);
            Host.Run(0.5f);
            Tap(lamp);
            Assert.Same(key, Inventory.Instance.SelectedObject);
            Assert.Equal("cell_selected_tile", Look(0));

            Tap(wall);

            Assert.Null(Inventory.Instance.SelectedObject);
            Assert.False(key.IsSelected);
            Assert.Equal("cell_full_tile", Look(0));
        }

        [Fact]
        public void OnlyTheHeldKeyOpensTheDoorAndIsUsedUpAndTheItemMovedUpStaysUnselected()
        {
            InventoryObject key = Item("Key");
            InventoryObject coin = Item("Coin");
            GameplayObject shelf = Piece("Shelf", room, 0f, 0f, Take(key), Take(coin, true));
            GameplayObject door = Piece("Door", room, 200f, 0f);
            Set(door, "operationsList", new List<GameplayOperation>
            {
                Op(GameplayEvent.ClickWithInventoryObject, Act<RemoveObjectFromInventory>(a => a.ActionObject = key), withItem: key),
                Op(GameplayEvent.ClickWithInventoryObject, Act<HideAction>(a => a.ActionObject = door), withItem: key)
            });
            Play();
            Tap(shelf);
            Host.Run(0.5f);

            // The coin selected by its take is not the key, so the door ignores the tap.
            Tap(door);
            Assert.True(door.IsVisible);
            Assert.Same(coin, Inventory.Instance.SelectedObject);

            Tap(key);
            Tap(door);
            Assert.False(door.IsVisible);
            Assert.False(key.IsVisible);
            // The list updates at once, but cells keep their tiles until the gap closes: cell 0
            // empty, cell 1 full.
            Assert.Equal(new[] { coin }, Inventory.Instance.AddedInventoryObjects);
            Assert.Equal(new[] { "cell_empty_tile", "cell_full_tile" }, new[] { Look(0), Look(1) });
            Host.Run(0.5f);
            // After the gap closes the coin sits in cell 0 unselected, since the key was the
            // selected item.
            AssertInCell(coin, 0);
            Assert.Null(Inventory.Instance.SelectedObject);
            Assert.Equal("cell_full_tile", Look(0));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CombiningTwoItemsMakesANewOneInTheGapAndKeepsTheItemBelowInItsCell(bool needAnimation)
        {
            InventoryObject key = Item("Key");
            InventoryObject goldKey = Item("GoldKey");
            InventoryObject coin = Item("Coin");
            InventoryObject gem = Item("Gem");
            Set(coin, "operationsList", new List<GameplayOperation>
            {
                Op(GameplayEvent.ClickWithInventoryObject, Act<RemoveObjectAndAddObjectToInventory>(a => { a.RemoveObject = coin; a.AddObject = goldKey; a.needAnimation = needAnimation; }), withItem: key),
                Op(GameplayEvent.ClickWithInventoryObject, Act<RemoveObjectFromInventory>(a => a.ActionObject = key), withItem: key)
            });
            GameplayObject shelf = Piece("Shelf", room, 0f, 0f, Take(key), Take(coin), Take(gem));
            Play();
            Tap(shelf);
            Host.Run(0.5f);

            Tap(key);
            // Tapping the coin's cell with the key held runs both coin operations: the coin gives
            // way to the gold key and the key is removed.
            Tap(Cell(1));
            Host.Frame();

            // The gold key is listed after the gem, yet it takes the coin's cell 1 at once.
            Assert.True(coin == null);
            Assert.Equal(new[] { gem, goldKey }, Inventory.Instance.AddedInventoryObjects);
            Assert.Null(Inventory.Instance.SelectedObject);
            Assert.Same(goldKey, Cell(1).GetObjectFromCell());
            Host.Run(1f);
            // With the animation the bar closes up to the gold key in cell 0 and the gem in cell
            // 1. Without it both stay one cell further on.
            int first = needAnimation ? 0 : 1;
            AssertInCell(goldKey, first);
            AssertInCell(gem, first + 1);
            Assert.Equal(new[] { "cell_full_tile", "cell_empty_tile" }, new[] { Look(first + 1), Look(first + 2) });
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RemovedItemsLeaveGapsThatTheBarClosesAfterATenthOfASecond(bool destroy)
        {
            InventoryObject key = Item("Key");
            InventoryObject coin = Item("Coin");
            InventoryObject gem = Item("Gem");
            InventoryObject ruby = Item("Ruby");
            GameplayObject shelf = Piece("Shelf", room, 0f, 0f, Take(key), Take(coin), Take(gem), Take(ruby));
            GameplayObject altar = Piece("Altar", room, 200f, 0f,
                Op(GameplayEvent.SimpleClick, destroy ? (GameplayAction)Act<RemoveAction>(a => a.ActionObject = key) : Act<RemoveObjectFromInventory>(a => a.ActionObject = key)),
                Op(GameplayEvent.SimpleClick, destroy ? (GameplayAction)Act<RemoveAction>(a => a.ActionObject = gem) : Act<RemoveObjectFromInventory>(a => a.ActionObject = gem)));
            Play();
            Tap(shelf);
            Host.Run(0.5f);

            Tap(altar);
            // At 0.05 s the gaps are not yet closed, so cells 0 and 2 show empty.
            Host.Run(0.05f);

            Assert.Equal(new[] { coin, ruby }, Inventory.Instance.AddedInventoryObjects);
            // RemoveAction destroys the items, leaving 2 objects. RemoveObjectFromInventory only
            // takes them out of the bar, keeping all 4.
            Assert.Equal(destroy ? 2 : 4, Inventory.Instance.InventoryObjects.Length);
            Assert.Equal(new[] { "cell_empty_tile", "cell_full_tile", "cell_empty_tile" }, new[] { Look(0), Look(1), Look(2) });
            // By 0.5 s the remaining items have moved up into cells 0 and 1.
            Host.Run(0.5f);
            AssertInCell(coin, 0);
            AssertInCell(ruby, 1);
            Assert.Null(Cell(2).GetObjectFromCell());
            Assert.Equal(new[] { "cell_full_tile", "cell_full_tile", "cell_empty_tile", "cell_empty_tile" }, new[] { Look(0), Look(1), Look(2), Look(3) });
        }

        [Theory]
        [InlineData(false, -1, "Inventory")]
        [InlineData(false, 1, "Room 2")]
        [InlineData(true, 1, "Secret room")]
        public void TheCaptionNamesTheLevelOrTheSecretRoom(bool secretRoom, int fullLevelIndex, string caption)
        {
            Boot();
            GameManager.Instance.IsSecretRoom = secretRoom;
            // Index -1 leaves no level chosen, so the caption falls back to "Inventory". Full
            // index 1 gives "Room 2", and the secret room flag takes precedence over both.
            if (fullLevelIndex >= 0)
            {
                PackConfigManager.Instance.SetActualPackByFullIndex(fullLevelIndex);
                PackConfigManager.Instance.SetActualIndexByFull(fullLevelIndex);
            }

            Play();

            Assert.Equal(caption, bar.transform.Find("Caption").GetComponent<UILabel>().text);
        }
    }
}
