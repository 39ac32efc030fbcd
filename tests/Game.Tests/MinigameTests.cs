/*
 * Exercises minigames end to end by building a root room and a minigame location inside it, wiring
 * pieces, win rules and operations into them, and then driving them with simulated taps, drags and
 * frames. Each test first assembles objects through the shared level helpers, calls Play, then
 * usually calls Open or taps an opener before it acts. Input goes through UICamera at screen
 * points worked out from local positions, so the point and the piece must agree. The asserts check
 * piece flags, positions and rotations, the current location, and the minigame's IsWin.
 */
using System;
using System.Collections.Generic;
using EscapeEngine;
using EscapeEngine.Math;
using EscapeEngine.Minigame;
using EscapeEngine.Minigame.WinRules.PositionRule;
using EscapeEngine.Minigame.WinRules.RotationRule;
using EscapeEngine.Minigame.WinRules.StateRule;
using EscapeEngine.Sequence;
using UnityEngine;
using Xunit;
using Puzzle = EscapeEngine.Minigame.Minigame;

namespace Game.Tests
{
    /// <summary>
    /// A root room holding a minigame; the pieces sit in the minigame, so a piece at (x, y) is at
    /// screen (640 + x, 360 + y).
    /// </summary>
    public class MinigameTests : LevelTest
    {
        /// <summary>
        /// The root location that every minigame here is parented under, and that popups are shown
        /// over.
        /// </summary>
        private readonly GameLocation room;

        public MinigameTests()
        {
            room = Location<GameLocation>("Room", isRoot: true);
        }

        /// <summary>
        /// Compares vectors within 0.01 units, so drag results that pass through normalisation and
        /// float math still match whole-pixel expectations.
        /// </summary>
        private static readonly IEqualityComparer<Vector3> Near = EqualityComparer<Vector3>.Create((a, b) => (a - b).magnitude < 0.01f);

        /// <summary>
        /// Creates the minigame as a child of the room, either as a popup or as a plain location,
        /// and stores the given operations as its event-to-action list.
        /// </summary>
        private Puzzle Game(bool popup, params MinigameOperation[] operations)
        {
            Puzzle game = Location<Puzzle>("Puzzle", room.transform, isPopup: popup);
            return Set(game, "_minigameOperations", new List<MinigameOperation>(operations));
        }

        /// <summary>
        /// Pairs one minigame event with the action it triggers, filling both fields of a new
        /// MinigameOperation.
        /// </summary>
        private static MinigameOperation On(MinigameEvent minigameEvent, GameplayAction action)
        {
            MinigameOperation operation = new MinigameOperation();
            Set(operation, "minigameEvent", minigameEvent);
            return Set(operation, "minigameAction", action);
        }

        /// <summary>
        /// Creates a win rule asset through ScriptableObject.CreateInstance and lets the caller
        /// fill its blocks before it is used.
        /// </summary>
        private static T Rule<T>(Action<T> setup) where T : WinRule
        {
            T rule = ScriptableObject.CreateInstance<T>();
            setup(rule);
            return rule;
        }

        /// <summary>
        /// A position rule with a single block, a single target position and the given tolerance; a
        /// delta of 0 asks for the exact point.
        /// </summary>
        private static PositionRule At(GameplayObject piece, float delta, int x, int y)
        {
            return Rule<PositionRule>(r => r.PositionBlocks = new[] { new PositionBlock { gameplayObject = piece, deltaDistance = delta, positions = new[] { new Vector2i(x, y) } } });
        }

        /// <summary>
        /// An action that hides the given piece, used for both operation results and click
        /// reactions.
        /// </summary>
        private static HideAction Hide(GameplayObject piece)
        {
            return Act<HideAction>(a => a.ActionObject = piece);
        }

        /// <summary>
        /// Maps a local position to its screen point using the 640/360 offset from the class
        /// summary, e.g. a piece at (80, -32) is tapped at (720, 328).
        /// </summary>
        private static Vector2 Screen(Component piece)
        {
            return new Vector2(640f + piece.transform.localPosition.x, 360f + piece.transform.localPosition.y);
        }

        /// <summary>
        /// What an opener's StartMinigameAction does.
        /// </summary>
        private static void Open(Puzzle game)
        {
            // Invokes the opener's action directly, so a test can open the minigame without
            // placing and tapping an opener piece.
            Act<StartMinigameAction>(a => a.MinigameToStart = game).Invoke();
        }

        /// <summary>
        /// A finger pressed at from, nudged 5 pixels along the drag (NGUI's drag start, which the
        /// pieces only take as their reference point), then moved by by and lifted.
        /// </summary>
        private static void Drag(Vector2 from, Vector2 by)
        {
            // With by = (80, -32), by.normalized * 5 is about (4.64, -1.86), so start is about
            // (644.64, 358.14) and the last move ends at start + by; the piece therefore travels
            // by exactly by, not by + 5.
            Vector2 start = from + by.normalized * 5f;
            UICamera.Press(from);
            UICamera.Move(start);
            UICamera.Move(start + by);
            UICamera.Release();
        }

        [Fact]
        public void TappingTheOpenerShowsThePopupOverTheRoomAndRunsItsStartOperations()
        {
            GameplayObject first = Piece("First", room, -300f, 200f), again = Piece("Again", room, -300f, -200f), every = Piece("Every", room, 300f, 200f);
            Puzzle game = Game(true, On(MinigameEvent.RunMiniGameFirstTime, Hide(first)), On(MinigameEvent.RunMiniGameNotFirstTime, Hide(again)), On(MinigameEvent.RunMiniGame, Hide(every)));
            GameplayObject piece = Piece("Piece", game);
            Set(game, "_winRule", At(piece, 0f, 100, 0));
            // The opener sits at (-300, 0) in the room, which is screen (340, 360), the point both
            // clicks below tap.
            Piece("Opener", room, -300f, 0f, Op(GameplayEvent.SimpleClick, Act<StartMinigameAction>(a => a.MinigameToStart = game)));
            // The popup starts inactive, so the tap is what activates it over the still-active
            // room.
            game.gameObject.SetActive(false);
            Play();

            UICamera.Click(new Vector2(340f, 360f));
            Assert.Same(game, LocationManager.Instance.currentLocation);
            Assert.True(game.IsActive && room.IsActive);
            // On the first run, FirstTime and RunMiniGame both hide their pieces while
            // NotFirstTime leaves Again alone.
            Assert.False(first.IsVisible);
            Assert.True(again.IsVisible);
            Assert.False(every.IsVisible);

            // Closes the popup and shows Every again, so the second tap can show that RunMiniGame
            // runs on every opening.
            LocationManager.Instance.PopLocation();
            every.IsVisible = true;
            UICamera.Click(new Vector2(340f, 360f));
            // The second run triggers NotFirstTime, which hides Again, while First is not hidden a
            // second time.
            Assert.False(again.IsVisible);
            Assert.False(every.IsVisible);
            // Placing the piece on (100, 0) meets the zero-tolerance rule, so the reopened
            // minigame still checks its win.
            piece.Position = new Vector2i(100, 0);
            Assert.True(game.IsWin);
        }

        [Fact]
        public void DraggingAPieceMovesItWithTheFingerUpToAnObstacleAndSuppressesTheClick()
        {
            Puzzle game = Game(false);
            GameplayObject piece = Piece("Piece", game);
            piece.gameObject.AddComponent<DragComponent>();
            // A tap on the piece would hide it; the drag must not count as that tap.
            Set(piece, "operationsList", new List<GameplayOperation> { Op(GameplayEvent.SimpleClick, Hide(piece)) });
            GameObject wall = Make("Wall", game.transform);
            wall.transform.localPosition = new Vector3(250f, 0f, 0f);
            // The wall is 20 wide at x 250, so its near face is at x 240; layer 8 is what places
            // it with the pieces' obstacles.
            wall.AddComponent<BoxCollider>().size = new Vector3(20f, 400f, 0f);
            wall.layer = 8;
            Set(game, "_winRule", At(piece, 0f, 0, 0));
            Play();

            // A free drag moves the piece by the whole finger offset, (80, -32), and the piece
            // stays visible because no click fired.
            Drag(Screen(piece), new Vector2(80f, -32f));
            Assert.Equal(new Vector3(80f, -32f, 0f), piece.transform.localPosition, Near);
            Assert.True(piece.IsVisible);

            Drag(Screen(piece), new Vector2(200f, 0f));
            // Free travel would end at x 280; the wall stops the piece at x 190 and leaves y at
            // -32.
            Assert.Equal(new Vector3(190f, -32f, 0f), piece.transform.localPosition, Near);
        }

        /// <summary>
        /// A quarter turn from the right to the top, and a turn down across the horizontal line.
        /// </summary>
        [Theory]
        [InlineData(690f, 360f, 640f, 400f, 90)]
        [InlineData(690f, 400f, 690f, 320f, -77)]
        public void DraggingRoundARotatablePieceTurnsIt(float fromX, float fromY, float toX, float toY, int rotation)
        {
            Puzzle game = Game(false);
            GameplayObject piece = Piece("Wheel", game);
            piece.gameObject.AddComponent<RotateComponent>();
            Set(game, "_winRule", Rule<RotationRule>(r => r.RotationBlocks = new[] { new RotationBlock { gameplayObject = piece, angles = new[] { 90 } } }));
            Play();

            // The press is 10 pixels left of the first move, which acts as the drag start; the
            // angle is then measured about the wheel's screen centre (640, 360).
            UICamera.Press(new Vector2(fromX - 10f, fromY));
            UICamera.Move(new Vector2(fromX, fromY));
            UICamera.Move(new Vector2(toX, toY));
            UICamera.Release();

            // First row: (50, 0) is at 0 degrees and (0, 40) at 90, giving 90. Second row: (50,
            // 40) is at about 38.7 and (50, -40) at about -38.7, a turn of about -77.3, which
            // rounds to -77.
            Assert.Equal(rotation, piece.Rotation);
        }

        [Fact]
        public void ALookAtPieceTurnsItsTopToItsTarget()
        {
            Puzzle game = Game(false);
            GameplayObject piece = Piece("Needle", game);
            GameObject target = Make("Target", game.transform);
            target.transform.localPosition = new Vector3(100f, 0f, 0f);
            piece.gameObject.AddComponent<LookAtComponent>().rotateTarget = target.transform;
            Set(game, "_winRule", At(piece, 0f, 0, 0));
            Play();
            // The look-at turn happens on a frame, so one frame runs before the first assert.
            Host.Frame();

            // With the target straight to the right, the piece's top (+y) faces it after a -90
            // turn; a target to the left needs +90.
            Assert.Equal(-90, piece.Rotation);
            target.transform.localPosition = new Vector3(-100f, 0f, 0f);
            Host.Frame();
            Assert.Equal(90, piece.Rotation);
        }

        [Fact]
        public void DraggingANodePieceCarriesItAlongTheLinkToTheNextNode()
        {
            Puzzle game = Game(false);
            Node a = Make("A", game.transform).AddComponent<Node>(), b = Make("B", game.transform).AddComponent<Node>();
            b.transform.localPosition = new Vector3(200f, 0f, 0f);
            // The link is added both ways, so each node lists the other as a neighbour.
            a.RelatedNodes.Add(b);
            b.RelatedNodes.Add(a);
            GameplayObject piece = Piece("Bead", game);
            nTransform node = piece.gameObject.AddComponent<nTransform>();
            node.CurrentNode = a;
            // The bead starts at rest on node A, at the origin.
            Set(node, "_state", nTransform.nTransformState.Fixed);
            piece.gameObject.AddComponent<NodeDragComponent>();
            Set(game, "_winRule", At(piece, 0f, 200, 0));
            Play();
            Open(game);

            // A 100 pixel drag toward B, half the link length, is enough to set the bead moving to
            // B.
            Drag(Screen(piece), new Vector2(100f, 0f));
            Assert.Equal(nTransform.nTransformState.Transit, node.State);
            // A second of frames lets the transit finish, after which the bead rests on B at (200,
            // 0) and meets the position rule.
            Host.Run(1f);

            Assert.Equal(nTransform.nTransformState.Fixed, node.State);
            Assert.Same(b, node.CurrentNode);
            Assert.Equal(new Vector2i(200, 0), piece.Position);
            Assert.True(game.IsWin);
        }

        [Theory]
        [InlineData(SequenceType.Ascending, "1201")]
        [InlineData(SequenceType.Descending, "2102")]
        [InlineData(SequenceType.PingPong, "1210")]
        public void TappingTheShownElementOfASequenceShowsTheNextOne(SequenceType type, string shown)
        {
            Puzzle game = Game(false);
            GameplayObject[] pieces = { Piece("S0", game), Piece("S1", game), Piece("S2", game) };
            Set(game, "_winRule", At(pieces[0], 0f, 0, 0));
            // All three pieces sit at the origin, so every tap at screen (640, 360) lands on
            // whichever element is shown.
            Sequence sequence = game.gameObject.AddComponent<Sequence>();
            Set(sequence, "sequenceType", type);
            Set(sequence, "sequenceElements", new List<SequenceElement> { new SequenceElement(pieces[0], 0), new SequenceElement(pieces[1], 1), new SequenceElement(pieces[2], 2) });
            Play();

            string seen = "";
            // Taps once per expected character and records the index of the one piece that is
            // visible and active after each tap.
            foreach (char _ in shown)
            {
                UICamera.Click(new Vector2(640f, 360f));
                seen += Array.FindIndex(pieces, p => p.IsVisible && p.IsActive);
            }
            // Ascending wraps from 2 back to 0, Descending wraps from 0 back to 2, and PingPong
            // turns back at the end, so 2 is followed by 1.
            Assert.Equal(shown, seen);
        }

        [Fact]
        public void DraggingThePieceHomeAfterAResetWinsAndThePopupClosesItself()
        {
            GameplayObject marker = Piece("Marker", room, -300f, 0f);
            Puzzle game = Game(true, On(MinigameEvent.WinMinigame, Hide(marker)));
            GameplayObject piece = Piece("Piece", game);
            // The reset button sits at (-200, 0), screen (440, 360), away from the piece's drag
            // path.
            GameplayObject reset = Piece("Reset", game, -200f, 0f, Op(GameplayEvent.SimpleClick, Act<ResetMinigameWinAction>(a => a.MinigameToReset = game)));
            piece.gameObject.AddComponent<DragComponent>();
            // The rule wants the piece within 5 units of (100, 0).
            Set(game, "_winRule", At(piece, 5f, 100, 0));
            // With content not shown after a win, the popup is expected to close itself as soon as
            // the win is reached.
            game.showContentAfterWin = false;
            game.gameObject.SetActive(false);
            Play();
            Open(game);
            Host.Frame();

            // A 60 pixel drag leaves the piece 40 short of the target, so there is no win and the
            // WinMinigame operation has not hidden the marker.
            Drag(Screen(piece), new Vector2(60f, 0f));
            Assert.False(game.IsWin);
            Assert.True(marker.IsVisible);

            UICamera.Click(Screen(reset));
            // The reset puts the piece back to x 0, so a 98 pixel drag ends 2 from (100, 0),
            // inside the 5 unit tolerance; without the reset the piece would end at 158.
            Drag(Screen(piece), new Vector2(98f, 0f));
            Assert.True(game.IsWin);
            Assert.False(marker.IsVisible);
            // After the win, the popup is gone and the room is the current location again.
            Assert.Same(room, LocationManager.Instance.currentLocation);
            Assert.False(game.IsActive);
        }

        [Theory]
        [InlineData(0f, 100, 0, true)]
        [InlineData(0f, 103, 4, false)]
        [InlineData(5f, 103, 4, true)]
        [InlineData(4f, 103, 4, false)]
        public void PositionRuleWinsOnAListedPositionOrWithinItsDistance(float delta, int x, int y, bool win)
        {
            Puzzle game = Game(false);
            GameplayObject piece = Piece("Piece", game);
            GameplayObject other = Piece("Other", game, 200f, 0f);
            // Tapping the piece jumps it straight to (x, y) through the position action.
            Set(piece, "operationsList", new List<GameplayOperation> { Op(GameplayEvent.SimpleClick, Act<ChangeGameplayObjectPositionToAction>(a => { a.ActionObject = piece; a.Position = new Vector2i(x, y); })) });
            // Both blocks must hold; Other already sits on its only listed position, (200, 0).
            Set(game, "_winRule", Rule<PositionRule>(r => r.PositionBlocks = new[]
            {
                new PositionBlock { gameplayObject = piece, deltaDistance = delta, positions = new[] { new Vector2i(-100, 0), new Vector2i(100, 0) } },
                new PositionBlock { gameplayObject = other, positions = new[] { new Vector2i(200, 0) } }
            }));
            Play();
            Open(game);

            UICamera.Click(new Vector2(640f, 360f));

            // (100, 0) is a listed position; (103, 4) is 5 away from (100, 0), a 3-4-5 triangle,
            // so it passes with delta 5 and fails with 4 or 0.
            Assert.Equal(win, game.IsWin);
        }

        [Theory]
        [InlineData(270, 0f, null, true)]
        [InlineData(-88, 2f, null, true)]
        [InlineData(-88, 1f, null, false)]
        [InlineData(-90, 0f, "", false)]
        [InlineData(-90, 0f, "AnimationNotifyOnEndFrame", true)]
        public void RotationRuleWinsOnAListedAngleOrWithinItsDelta(int turn, float delta, string animationFlag, bool win)
        {
            Puzzle game = Game(false);
            GameplayObject piece = Piece("Piece", game);
            Set(piece, "operationsList", new List<GameplayOperation> { Op(GameplayEvent.SimpleClick, Act<ChangeGameplayObjectRotationByAction>(a => { a.ActionObject = piece; a.RotationDegrees = turn; })) });
            // A null flag means no Animation component; an empty flag adds the component but sets
            // no field.
            if (animationFlag != null)
            {
                piece.gameObject.AddComponent<Animation>();
            }
            if (!string.IsNullOrEmpty(animationFlag))
            {
                Set(piece, animationFlag, true);
            }
            // Angles 45 and -90 are listed, so a 270 turn matches -90 because both name the same
            // direction, and -88 is 2 degrees off it.
            Set(game, "_winRule", Rule<RotationRule>(r => r.RotationBlocks = new[] { new RotationBlock { gameplayObject = piece, delta = delta, angles = new[] { 45, -90 } } }));
            Play();
            Open(game);

            UICamera.Click(new Vector2(640f, 360f));

            // In the rows with an Animation component, the -90 turn counts only when the named
            // flag is set to true.
            Assert.Equal(win, game.IsWin);
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void StateRuleWinsWhenEveryBlockMatchesAtOnce(bool alsoHideOther, bool win)
        {
            Puzzle game = Game(false);
            // Lamp sits at the origin, Other at (200, 0) and Button at (-200, 0), which the tap at
            // screen (440, 360) hits.
            GameplayObject lamp = Piece("Lamp", game), other = Piece("Other", game, 200f), button = Piece("Button", game, -200f);
            List<GameplayOperation> operations = new List<GameplayOperation>();
            if (alsoHideOther)
            {
                // Other is hidden before Lamp, so by the time Lamp is hidden Other no longer
                // matches its block.
                operations.Add(Op(GameplayEvent.SimpleClick, Hide(other)));
            }
            operations.Add(Op(GameplayEvent.SimpleClick, Hide(lamp)));
            Set(button, "operationsList", operations);
            // The Other block's expected state is met only while Other is left as it starts, as
            // the two rows show.
            Set(game, "_winRule", Rule<StateRule>(r => r.StateBlocks = new[] { new StateBlock { gameplayObject = lamp, isVisible = false }, new StateBlock { gameplayObject = other } }));
            Play();
            Open(game);

            UICamera.Click(new Vector2(440f, 360f));

            // A win needs the lamp hidden and Other untouched at the same moment.
            Assert.Equal(win, game.IsWin);
        }

        /// <summary>
        /// Pieces A and B (blocks, in that order) and F (a fail object) each hide themselves when
        /// tapped; X deactivates A, which leaves A visible.
        /// </summary>
        [Theory]
        [InlineData("AB", 0, "W")]
        [InlineData("BA", 0, "F")]
        [InlineData("X", 0, "F")]
        [InlineData("FAB", 1, "W")]
        public void SequenceStateRuleWinsWhenTheBlocksReachTheirStatesInOrder(string taps, int skip, string results)
        {
            Puzzle game = Game(false);
            Dictionary<char, GameplayObject> pieces = SequencePieces(game);
            SequenceStateRule rule = Rule<SequenceStateRule>(r =>
            {
                r.StateBlocks = new[] { new StateBlock { gameplayObject = pieces['A'], isVisible = false }, new StateBlock { gameplayObject = pieces['B'], isVisible = false } };
                r.FailGameplayObject = new[] { pieces['F'] };
                r.skipFirstFailEvent = skip;
            });
            Set(game, "_winRule", rule);
            string seen = "";
            // Records every result the rule reports, one character per check, so the string also
            // shows how many checks reported.
            rule.CheckWinCompleted += (sender, e) => seen += e.IsWin ? "W" : "F";
            Play();
            Open(game);

            foreach (char tap in taps)
            {
                // Each tap goes to the named piece's screen point as laid out by SequencePieces.
                UICamera.Click(Screen(pieces[tap]));
            }

            // A tap that only advances a correct sequence reports nothing, which is why AB gives a
            // single W; with skip 1 the first fail, from F, is not reported.
            Assert.Equal(results, seen);
            Assert.Equal(results == "W", game.IsWin);
        }

        private static Dictionary<char, GameplayObject> SequencePieces(Puzzle game)
        {
            Dictionary<char, GameplayObject> pieces = new Dictionary<char, GameplayObject>();
            // Each name adds 120 first, so A, B, F and X land at x -180, -60, 60 and 180, on
            // screen at 460, 580, 700 and 820.
            float x = -300f;
            foreach (char name in "ABFX")
            {
                pieces[name] = Piece(name.ToString(), game, x += 120f);
            }
            foreach (char name in "ABF")
            {
                Set(pieces[name], "operationsList", new List<GameplayOperation> { Op(GameplayEvent.SimpleClick, Hide(pieces[name])) });
            }
            // X acts on A but does not hide it; the row for X still expects a fail.
            Set(pieces['X'], "operationsList", new List<GameplayOperation> { Op(GameplayEvent.SimpleClick, Act<DeactivateInteractiveObjectAction>(a => a.ActionObject = pieces['A'])) });
            return pieces;
        }

        [Fact]
        public void AWrongStepPutsTheSequencePiecesBackAndTheRightOrderStillWins()
        {
            Puzzle game = Game(false);
            Dictionary<char, GameplayObject> pieces = SequencePieces(game);
            Set(game, "_winRule", Rule<SequenceStateRule>(r =>
            {
                r.StateBlocks = new[] { new StateBlock { gameplayObject = pieces['A'], isVisible = false }, new StateBlock { gameplayObject = pieces['B'], isVisible = false } };
                r.FailGameplayObject = new[] { pieces['F'] };
            }));
            // This addition is what puts the sequence pieces back after a wrong step.
            game.gameObject.AddComponent<SequenceMinigameAddition>();
            Play();
            Open(game);

            UICamera.Click(Screen(pieces['A']));
            UICamera.Click(Screen(pieces['F']));
            // After A then F, both are visible again, so the earlier correct step was undone as
            // well.
            Assert.True(pieces['A'].IsVisible && pieces['F'].IsVisible);

            UICamera.Click(Screen(pieces['A']));
            UICamera.Click(Screen(pieces['B']));
            // Tapping A and then B in order from the restored state still wins.
            Assert.True(game.IsWin);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LeavingRunsTheLeaveOperationsStopsTheCheckAndReopeningPutsThePiecesBack(bool popup)
        {
            GameLocation hall = Location<GameLocation>("Hall");
            // The hall starts inactive and is only pushed over the room in the non-popup case.
            hall.gameObject.SetActive(false);
            GameplayObject marker = Piece("Marker", room, -300f, 0f);
            Puzzle game = Game(popup, On(MinigameEvent.LeaveMinigame, Hide(marker)));
            GameplayObject piece = Piece("Piece", game);
            Set(game, "_winRule", At(piece, 0f, 100, 0));
            // A popup starts inactive and is activated by Open; a plain minigame starts active.
            game.gameObject.SetActive(!popup);
            Play();
            Open(game);
            // (50, 0) is off the win position, giving the reopening something to put back.
            piece.Position = new Vector2i(50, 0);

            if (popup)
            {
                LocationManager.Instance.PopLocation();
            }
            else
            {
                LocationManager.Instance.PushLocation(hall, true, false);
            }
            // Leaving either way runs the LeaveMinigame operation that hides the marker; only a
            // popup becomes inactive.
            Assert.False(marker.IsVisible);
            Assert.Equal(!popup, game.IsActive);
            piece.Position = new Vector2i(100, 0);
            // Reaching the win position after leaving does not produce a win, because the win
            // check stopped on leave.
            Assert.False(game.IsWin);

            if (!popup)
            {
                LocationManager.Instance.PopLocation();
            }
            Open(game);
            // Reopening puts the piece back to the origin rather than keeping (100, 0) or (50, 0).
            Assert.Equal(new Vector2i(0, 0), piece.Position);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ResetMinigameWinActionPutsItsMinigameOrTheGroupsMinigamesBack(bool groupAction)
        {
            Puzzle game = Game(false);
            GameplayObject piece = Piece("Piece", game), other = Piece("Other", game, 200f);
            Set(game, "_winRule", At(piece, 0f, 100, 0));
            // The group manager lists one group, pieces, that holds both minigame pieces.
            GroupManager groups = Make("Groups", level.transform).AddComponent<GroupManager>();
            Group group = Set(new Group(), "groupName", "pieces");
            Set(group, "members", new List<GameplayObject> { piece, other });
            Set(groups, "groupsList", new List<Group> { group });
            // The button is in the room at (-300, 0); the same action is set up either to reset
            // the one minigame or, with IsGroupAction, to reset the named group through the
            // manager.
            GameplayObject button = Piece("Button", room, -300f, 0f, Op(GameplayEvent.SimpleClick, Act<ResetMinigameWinAction>(a => { a.IsGroupAction = groupAction; a.MinigameToReset = game; a.GroupName = "pieces"; a.LevelGroupManager = groups; })));
            Play();
            Open(game);
            piece.Position = new Vector2i(100, 0);
            // Other's turn and hide do not affect the win, which depends only on Piece; they show
            // what the reset puts back.
            other.Rotation = 30;
            other.IsVisible = false;
            Assert.True(game.IsWin);

            UICamera.Click(Screen(button));

            Assert.False(game.IsWin);
            Assert.Equal(new Vector2i(0, 0), piece.Position);
            Assert.Equal(0, other.Rotation);
            // In both rows, position, rotation and visibility all return to their starting values
            // and the win is cleared.
            Assert.True(other.IsVisible);
        }

        [Theory]
        [InlineData(typeof(ShowAllGameplayObjectsInMinigameAction), false, false, true, false)]
        [InlineData(typeof(HideAllGameplayObjectsInMinigameAction), true, true, false, true)]
        [InlineData(typeof(ShowAndActivateAllGameplayObjectsInMinigameAction), false, false, true, true)]
        [InlineData(typeof(HideAndDeactivateAllGameplayObjectsInMinigameAction), true, true, false, false)]
        [InlineData(typeof(DeactivateAllGameplayObjectsInMinigameAction), true, true, true, false)]
        public void TheInMinigameActionsSetTheFlagsOfAllItsPieces(Type type, bool visible, bool active, bool visibleAfter, bool activeAfter)
        {
            Puzzle game = Game(false);
            // The second piece sits under a Tray object, so the actions must reach pieces nested
            // below the minigame's direct children.
            GameplayObject[] pieces = { Piece("P0", game), Piece("P1", Make("Tray", game.transform).transform, 200f) };
            Set(game, "_winRule", At(pieces[0], 0f, 100, 0));
            GameplayAction action = (GameplayAction)ScriptableObject.CreateInstance(type);
            // Each of these action types is expected to have a public field named Minigame, which
            // is set through reflection.
            type.GetField("Minigame").SetValue(action, game);
            // The button is in the room, not the minigame, so its own flags are not under test.
            GameplayObject button = Piece("Button", room, -300f, 0f, Op(GameplayEvent.SimpleClick, action));
            Play();
            // The starting flags are set after Play so that setup does not override them.
            foreach (GameplayObject piece in pieces)
            {
                piece.IsVisible = visible;
                piece.IsActive = active;
            }

            UICamera.Click(Screen(button));

            foreach (GameplayObject piece in pieces)
            {
                Assert.Equal(visibleAfter, piece.IsVisible);
                // Hiding leaves active unchanged and deactivating leaves visible unchanged; the
                // combined actions change both flags.
                Assert.Equal(activeAfter, piece.IsActive);
            }
        }

        [Fact]
        public void TheInMinigameAnimationActionsPauseResumeAndStopAllItsPieces()
        {
            Puzzle game = Game(false);
            GameplayObject[] pieces = { Piece("P0", game), Piece("P1", game, 200f) };
            Set(game, "_winRule", At(pieces[0], 0f, 100, 0));
            PauseResumeAnimationInMinigameAction pause = Act<PauseResumeAnimationInMinigameAction>(a => a.Minigame = game);
            GameplayObject pauseButton = Piece("Pause", room, -300f, 0f, Op(GameplayEvent.SimpleClick, pause));
            GameplayObject stopButton = Piece("Stop", room, -300f, 200f, Op(GameplayEvent.SimpleClick, Act<StopAnimationInMinigameAction>(a => a.Minigame = game)));
            Play();
            AnimationClip clip = new AnimationClip { name = "slide", wrapMode = WrapMode.Loop };
            // The looping clip moves localPosition.y from 0 to 100 each second, so a paused piece
            // can be caught by its y staying the same.
            clip.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, 0f, 1f, 100f));
            foreach (GameplayObject piece in pieces)
            {
                Animation animation = piece.gameObject.AddComponent<Animation>();
                animation.AddClip(clip, clip.name);
                animation.Play(clip.name);
            }
            // A quarter second of play leaves the pieces part way along the clip before the first
            // pause.
            Host.Run(0.25f);

            UICamera.Click(Screen(pauseButton));
            // The y is taken after the pause, so it must not change during the next quarter
            // second.
            float y = pieces[1].transform.localPosition.y;
            Host.Run(0.25f);
            Assert.All(pieces, p => Assert.False(p.GetComponent<Animation>().isPlaying));
            Assert.Equal(y, pieces[1].transform.localPosition.y);

            // The same action resumes on a second tap, and y then grows past the paused value.
            UICamera.Click(Screen(pauseButton));
            Host.Run(0.25f);
            Assert.True(pieces[1].transform.localPosition.y > y);

            // Stop leaves no piece playing, like the pause did.
            UICamera.Click(Screen(stopButton));
            Assert.All(pieces, p => Assert.False(p.GetComponent<Animation>().isPlaying));
        }
    }
}
