/*
 * Tests play inside one level: startup, how a tap picks and runs a piece's operations, selecting
 * objects and using an object or held item on another. They also cover actions on single objects
 * and groups, touch tunnels, location switching with its push and pop history, and ids. Each test
 * builds its own locations and pieces, calls Play, then taps by screen point or by component. A
 * counter piece moved along x by 1, 10, 100 or 1000 records which operations ran.
 */
using System.Collections.Generic;
using EscapeEngine;
using EscapeEngine.Math;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// There is no shared constructor; each test builds its own locations and pieces before Play.
    /// </summary>
    public class LevelPlayTests : LevelTest
    {
        /// <summary>
        /// A finger tap at (x, y) of a root-level location.
        /// </summary>
        private static void Click(float x, float y)
        {
            // Location point (0, 0) is screen point (640, 360) here, so Click(200, 0) hits a piece
            // placed at x 200.
            UICamera.Click(new Vector2(640f + x, 360f + y));
        }

        /// <summary>
        /// The piece's child OutlineBackground sprite, which makes the piece selectable.
        /// </summary>
        private static UISprite Outline(GameplayObject piece)
        {
            // The tests read the sprite's enabled flag as the outline being shown.
            UISprite sprite = Make("Outline", piece.transform, typeof(UISprite)).GetComponent<UISprite>();
            sprite.gameObject.AddComponent<OutlineBackground>();
            return sprite;
        }

        private static ChangeGameplayObjectPositionByAction Moves(GameplayObject target, int dx)
        {
            // Moves the target by dx along x from where it is, so repeated or combined moves add
            // up.
            return Act<ChangeGameplayObjectPositionByAction>(a => { a.ActionObject = target; a.Position = new Vector2i(dx, 0); });
        }

        /// <summary>
        /// Only the root location Room becomes current. The key sits under an inventory parent that
        /// is inactive at Play, yet it is in Inventory's list afterwards.
        /// </summary>
        [Fact]
        public void LevelStartCreatesTheManagersEntersTheRootAndReinitsTheInventory()
        {
            GameObject items = Make("Inventory", level.transform);
            InventoryObject key = Make("Key", items.transform, typeof(UISprite), typeof(InventoryObject)).GetComponent<InventoryObject>();
            items.SetActive(false);
            Location<GameLocation>("Hall");
            GameLocation room = Location<GameLocation>("Room", null, true);

            Play();

            Assert.NotNull(Object.FindObjectOfType<PackConfigManager>());
            Assert.NotNull(Object.FindObjectOfType<GameManager>());
            Assert.Same(room, Object.FindObjectOfType<LocationManager>().currentLocation);
            Assert.Contains(key, Object.FindObjectOfType<Inventory>().InventoryObjects);
        }

        /// <summary>
        /// The first click hides the lamp and turns it by 270, which reads back as -90. The second
        /// click runs the hide and then the show, leaving the lamp visible, and the rotation does
        /// not repeat. None is run-once, so all three operations stay.
        /// </summary>
        [Fact]
        public void ClickRunsSimpleThenFirstOrNotFirstClickOperations()
        {
            GameLocation room = Location<GameLocation>("Room", null, true);
            GameplayObject lamp = Piece("Lamp", room, 200);
            GameplayObject box = Piece("Box", room, 0, 0,
                Op(GameplayEvent.NotFirstClick, Act<ShowAction>(a => a.ActionObject = lamp)),
                Op(GameplayEvent.FirstClick, Act<ChangeGameplayObjectRotationByAction>(a => { a.ActionObject = lamp; a.RotationDegrees = 270; })),
                Op(GameplayEvent.SimpleClick, Act<HideAction>(a => a.ActionObject = lamp)));
            Play();

            Click(0, 0);
            Assert.False(lamp.IsVisible);
            Assert.Equal(-90, lamp.Rotation);

            Click(0, 0);
            Assert.True(lamp.IsVisible);
            Assert.Equal(-90, lamp.Rotation);
            Assert.Equal(3, box.OperationsList.Length);
        }

        /// <summary>
        /// All five operations are run-once. First tap, counter from 300: +1 for any click, +10 for
        /// the simple click, then ExchangePosition with no target fails and the +100 after it is
        /// skipped. The +1000 first-click still runs: 300 + 1 + 10 + 1000 = 1311. The three that
        /// ran are dropped, leaving the exchange and the +100, so the second tap fails at the same
        /// place.
        /// </summary>
        [Fact]
        public void AFailedActionStopsTheChainAndOnlyRunOnceOperationsBeforeItAreDropped()
        {
            GameLocation room = Location<GameLocation>("Room", null, true);
            GameplayObject counter = Piece("Counter", room, 300);
            GameplayObject box = Piece("Box", room, 0, 0,
                Op(GameplayEvent.AnyClick, Moves(counter, 1), true),
                Op(GameplayEvent.SimpleClick, Moves(counter, 10), true),
                Op(GameplayEvent.SimpleClick, Act<ExchangePosition>(), true),
                Op(GameplayEvent.SimpleClick, Moves(counter, 100), true),
                Op(GameplayEvent.FirstClick, Moves(counter, 1000), true));
            Play();

            Tap(box);
            Assert.Equal(1311, counter.Position.x);
            Assert.Equal(2, box.OperationsList.Length);

            Tap(box);
            Assert.Equal(1311, counter.Position.x);
            Assert.Equal(GameplayEvent.SimpleClick, box.OperationsList[0].GameEvent);
        }

        /// <summary>
        /// Selecting the gear turns the nut's outline off. Tapping the slot with the gear selected
        /// runs ExchangePosition, so gear and slot swap x (-200 and 0) and the selection clears.
        /// </summary>
        [Fact]
        public void ASelectedObjectMovesOnAndIsUsedOnAnother()
        {
            GameLocation room = Location<GameLocation>("Room", null, true);
            GameplayObject gear = Piece("Gear", room, -200);
            GameplayObject nut = Piece("Nut", room, 200);
            GameplayObject slot = Piece("Slot", room, 0, 0,
                Op(GameplayEvent.ClickWithGameplayObject, Act<ExchangePosition>(), false, null, gear));
            UISprite gearOutline = Outline(gear);
            UISprite nutOutline = Outline(nut);
            Play();
            Assert.False(gearOutline.enabled);

            Click(200, 0);
            Assert.True(nutOutline.enabled);
            Click(-200, 0);
            Assert.Same(gear, room.SelectedObject);
            Assert.True(gearOutline.enabled);
            Assert.False(nutOutline.enabled);

            Click(0, 0);
            Assert.Equal(0, gear.Position.x);
            Assert.Equal(-200, slot.Position.x);
            Assert.Null(room.SelectedObject);
            Assert.False(gearOutline.enabled);
        }

        /// <summary>
        /// With the gear selected and the key held, the door tap adds 1 for any click and 10 for
        /// the key, but not the 100 for a gameplay object: 300 + 1 + 10 = 311, each once.
        /// </summary>
        [Fact]
        public void WithAnObjectSelectedAHeldItemIsTriedAloneAndEachOperationRunsOnce()
        {
            GameLocation room = Location<GameLocation>("Room", null, true);
            InventoryObject key = Make("Key", level.transform, typeof(UISprite), typeof(InventoryObject)).GetComponent<InventoryObject>();
            GameplayObject counter = Piece("Counter", room, 300);
            Outline(Piece("Gear", room, -200));
            Piece("Door", room, 0, 0,
                Op(GameplayEvent.AnyClick, Moves(counter, 1)),
                Op(GameplayEvent.ClickWithInventoryObject, Moves(counter, 10), false, key),
                Op(GameplayEvent.ClickWithGameplayObject, Moves(counter, 100)));
            Play();
            Click(-200, 0);
            Tap(key);

            Click(0, 0);

            Assert.Equal(311, counter.Position.x);
        }
        /// <summary>
        /// One tap runs five operations. The Lamps group is hidden, deactivated and turned to 45.
        /// The chest, which started with its sprite and collider off, is shown, activated and moved
        /// to (150, 100). The junk is removed.
        /// </summary>
        [Fact]
        public void ActionsShowHideActivateMoveAndRemoveSingleObjectsAndGroups()
        {
            GameLocation room = Location<GameLocation>("Room", null, true);
            GameplayObject lamp1 = Piece("Lamp1", room, -300);
            GameplayObject lamp2 = Piece("Lamp2", room, -150);
            GameplayObject chest = Piece("Chest", room, 150);
            GameplayObject junk = Piece("Junk", room, 300);
            chest.GetComponent<UISprite>().enabled = false;
            chest.GetComponent<BoxCollider>().enabled = false;
            // Set returns its target, so the group and manager are built by filling their private
            // fields by name.
            Group lamps = Set(new Group(), "groupName", "Lamps");
            Set(lamps, "members", new List<GameplayObject> { lamp1, lamp2 });
            GroupManager groups = Set(Make("Groups", level.transform).AddComponent<GroupManager>(), "groupsList", new List<Group> { lamps });
            Piece("Lever", room, 0, 0,
                Op(GameplayEvent.SimpleClick, Act<HideAndDeactivateAction>(a => { a.IsGroupAction = true; a.GroupName = "Lamps"; a.LevelGroupManager = groups; })),
                Op(GameplayEvent.SimpleClick, Act<ChangeGameplayObjectRotationToAction>(a => { a.IsGroupAction = true; a.GroupName = "Lamps"; a.LevelGroupManager = groups; a.RotationDegrees = 45; })),
                Op(GameplayEvent.SimpleClick, Act<ShowAndActivateAction>(a => a.ActionObject = chest)),
                Op(GameplayEvent.SimpleClick, Act<ChangeGameplayObjectPositionToAction>(a => { a.ActionObject = chest; a.Position = new Vector2i(150, 100); })),
                Op(GameplayEvent.SimpleClick, Act<RemoveAction>(a => a.ActionObject = junk)));
            Play();

            Click(0, 0);
            Host.Frame();

            Assert.False(lamp1.IsVisible || lamp2.IsVisible || lamp2.IsActive);
            // A tap at lamp1's spot hits nothing once it is deactivated, yet the group rotation
            // still reached lamp1.
            Assert.Null(UICamera.Click(new Vector2(640f - 300f, 360f)));
            Assert.Equal(45, lamp1.Rotation);
            Assert.True(chest.IsVisible);
            // The chest is hit at its new place, screen (790, 460) = (640 + 150, 360 + 100).
            Assert.Same(chest.gameObject, UICamera.Click(new Vector2(640f + 150f, 460f)));
            Assert.True(junk == null);
        }

        /// <summary>
        /// The cover over the safe catches taps at screen (640, 560), location (0, 200). The
        /// button's first click deactivates the tunnel and turns on inverse camera touches, so the
        /// same tap reaches the safe and hides the lamp. The next click reverses both, and the
        /// cover catches taps again.
        /// </summary>
        [Fact]
        public void ATouchTunnelBlocksTapsUntilDeactivated()
        {
            GameLocation room = Location<GameLocation>("Room", null, true);
            GameplayObject lamp = Piece("Lamp", room, 300);
            GameplayObject safe = Piece("Safe", room, 0, 200, Op(GameplayEvent.SimpleClick, Act<HideAction>(a => a.ActionObject = lamp)));
            GameObject cover = Make("Cover", room.transform, typeof(UISprite));
            // Same x and y as the safe with z -1; the first assertion shows the cover is the one
            // hit.
            cover.transform.localPosition = new Vector3(0f, 200f, -1f);
            cover.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 0f);
            TouchTonnelObject tunnel = cover.AddComponent<TouchTonnelObject>();
            GameplayObject button = Piece("Button", room, 0, 0,
                Op(GameplayEvent.FirstClick, Act<DeactivateTouchTonnel>(a => a.ActionObject = tunnel)),
                Op(GameplayEvent.FirstClick, Act<ActivateInverseCameraTouches>()),
                Op(GameplayEvent.NotFirstClick, Act<ActivateTouchTonnel>(a => a.ActionObject = tunnel)),
                Op(GameplayEvent.NotFirstClick, Act<DeactivateInverseCameraTouches>()));
            Play();

            Assert.Same(cover, UICamera.Click(new Vector2(640f, 560f)));
            Assert.True(lamp.IsVisible);

            Click(0, 0);
            Assert.True(UICamera.IsInverseTouchActive);
            Assert.Same(safe.gameObject, UICamera.Click(new Vector2(640f, 560f)));
            Assert.False(lamp.IsVisible);

            Click(0, 0);
            Assert.False(UICamera.IsInverseTouchActive);
            Assert.True(tunnel.IsActive);
            Assert.Same(cover, UICamera.Click(new Vector2(640f, 560f)));
        }
        /// <summary>
        /// Builds a location arrow as a UIWidget named after its type, with an Icon sprite child,
        /// and sets that type on the controller.
        /// </summary>
        private UIChangeLocationButtonController Arrow(UIChangeLocationButtonController.ChangeLocationButtonType type)
        {
            GameObject arrow = Make(type.ToString(), level.transform, typeof(UIWidget));
            Make("Icon", arrow.transform, typeof(UISprite));
            UIChangeLocationButtonController button = arrow.AddComponent<UIChangeLocationButtonController>();
            button.buttonType = type;
            return button;
        }

        /// <summary>
        /// Hall is root, and its transition sends the right arrow to the study; a ladder there
        /// switches to the attic. Back is hidden at the root, and tapping right swaps the active
        /// rooms and arrows. Two back taps after the ladder bring the hall back with only the right
        /// arrow shown.
        /// </summary>
        [Fact]
        public void SwitchLocationAndTheLocationButtonsMoveThroughTheRooms()
        {
            GameLocation hall = Location<GameLocation>("Hall", null, true);
            GameLocation study = Location<GameLocation>("Study");
            GameLocation attic = Location<GameLocation>("Attic");
            Set(hall.gameObject.AddComponent<LocationTransitionController>(), "rightButtonTransition", study.gameObject);
            Piece("Ladder", study, 0, 0, Op(GameplayEvent.SimpleClick, Act<SwitchLocationAction>(a => a.LocationToSwitch = attic)));
            UIChangeLocationButtonController back = Arrow(UIChangeLocationButtonController.ChangeLocationButtonType.LeftButton);
            UIChangeLocationButtonController right = Arrow(UIChangeLocationButtonController.ChangeLocationButtonType.RightButton);
            Play();
            Assert.False(back.gameObject.activeSelf);

            Tap(right);
            Assert.False(hall.IsActive || right.gameObject.activeSelf);
            Assert.True(study.IsActive && back.gameObject.activeSelf);

            Click(0, 0);
            Assert.Same(attic, LocationManager.Instance.currentLocation);
            Assert.False(study.IsActive);

            Tap(back);
            Tap(back);
            Assert.Same(hall, LocationManager.Instance.currentLocation);
            Assert.False(attic.IsActive || study.IsActive || back.gameObject.activeSelf);
            Assert.True(hall.IsActive && right.gameObject.activeSelf);
        }

        /// <summary>
        /// Note is a popup, so pushed over the study both stay active. Popping returns to the study
        /// with visits at x 1, so the study's entry operation ran once over the push and the
        /// return. Pushing the attic with the third argument true hides the study, and the next pop
        /// lands on the hall; a further pop at the hall stays there.
        /// </summary>
        [Fact]
        public void APopupOverlaysItsLocationAndPopGoesBackThroughTheHistory()
        {
            GameLocation hall = Location<GameLocation>("Hall", null, true);
            GameLocation study = Location<GameLocation>("Study");
            GameLocation attic = Location<GameLocation>("Attic");
            GameLocation note = Location<GameLocation>("Note", null, false, true);
            GameplayObject visits = Piece("Visits", hall);
            LocationOperation enter = new LocationOperation();
            Set(enter, "locationAction", Moves(visits, 1));
            Set(study, "_locationOperations", new List<LocationOperation> { enter });
            Play();
            LocationManager locations = LocationManager.Instance;

            locations.PushLocation(study, true, false);
            locations.PushLocation(note, true, false);
            Assert.True(study.IsActive && note.IsActive);
            Assert.False(hall.IsActive);
            locations.PopLocation();
            Assert.Same(study, locations.currentLocation);
            Assert.False(note.IsActive);
            Assert.Equal(1, visits.Position.x);

            locations.PushLocation(attic, true, true);
            Assert.False(study.IsActive);
            locations.PopLocation();
            Assert.Same(hall, locations.currentLocation);
            locations.PopLocation();
            Assert.Same(hall, locations.currentLocation);
            Assert.False(attic.IsActive);
        }

        /// <summary>
        /// Ids stay the same across reads, differ across two pieces and an action, and names carry
        /// a kind prefix such as "[Gameplay] " or "[Location] ".
        /// </summary>
        [Fact]
        public void ObjectsActionsAndLocationsKeepTheirOwnIds()
        {
            GameLocation room = Location<GameLocation>("Room", null, true);
            GameplayObject a = Piece("A", room);
            GameplayObject b = Piece("B", room);
            HideAction hide = Act<HideAction>();
            Play();

            int id = a.ID.ID;
            Assert.Equal(id, a.ID.ID);
            Assert.Equal(3, new HashSet<int> { id, b.ID.ID, hide.ID.ID }.Count);
            Assert.Equal("[Gameplay] A", a.ID.Name);
            Assert.Equal("[Location] Room", room.ID.Name);
        }
    }
}
