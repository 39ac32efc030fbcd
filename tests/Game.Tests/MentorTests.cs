/*
 * These tests put a mentor panel into a level and drive it the way a player would. They tap room
 * pieces whose SimpleClick operations run the mentor actions, tap the lock screen, the continue
 * buttons and the hider, or call the static MentorController.ShowGameMentor. After each step they
 * check which objects are active, what the two text labels say and whether the "Tap the screen"
 * clip is playing. The constructor only wires serialized fields through Set. Each test adds its
 * pieces before calling Play(), because Play() is the point where the level activates and every
 * object wakes.
 */
using EscapeEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The guide panel as a level holds it: the tagged panel with the right-hand copy and the lock
    /// screen inside, the left-hand copy and the hider button beside it, and a room whose objects
    /// run the mentor actions when tapped.
    /// </summary>
    public class MentorTests : LevelTest
    {
        /// <summary>
        /// right and lockScreen are children of panel, so hiding the panel hides them too. left and
        /// hider are siblings of the panel under the level, so something has to switch them off
        /// explicitly.
        /// </summary>
        private readonly GameObject panel, right, left, hider;
        private readonly UILabel rightText, leftText;
        private readonly MentorContinueButton rightContinue, leftContinue;
        private readonly MentorLockScreen lockScreen;
        private readonly MentorController mentor;
        private readonly GameLocation room;

        public MentorTests()
        {
            // The room is marked as a root location. Every piece made by the Piece helper below is
            // placed inside it.
            room = Location<GameLocation>("Room", isRoot: true);
            panel = Make("Mentor", level.transform);
            panel.tag = "MentorPanel";
            right = Make("Right", panel.transform);
            lockScreen = Make("LockScreen", panel.transform).AddComponent<MentorLockScreen>();
            // The left copy sits outside the tagged panel. The hide test still expects it inactive
            // after HideMentor, so the controllers must turn it off themselves rather than rely on
            // the panel.
            left = Make("Left", level.transform);
            hider = Make("Hider", level.transform, typeof(MentorHiderController));
            MentorContinueLabel rightLabel, leftLabel;
            // Both sides get the same three children (a text label, a continue button and a
            // continue label), handed back through the out parameters.
            Copy(right, out rightText, out rightContinue, out rightLabel);
            Copy(left, out leftText, out leftContinue, out leftLabel);
            // The side controller receives both copies, which lets ShowLeftMentor and
            // ShowRightMentor activate one side and deactivate the other.
            MentorLeftRightController sides = panel.AddComponent<MentorLeftRightController>();
            Set(sides, "leftMentor", left);
            Set(sides, "leftMentorTextLabel", leftText);
            Set(sides, "leftContinueLabel", leftLabel);
            Set(sides, "leftContinueButton", leftContinue);
            Set(sides, "rightMentor", right);
            Set(sides, "rightMentorTextLabel", rightText);
            Set(sides, "rightContinueLabel", rightLabel);
            Set(sides, "rightContinueButton", rightContinue);
            // MentorController's own text label, continue button and continue label are the
            // right-hand ones. The left continue button is wired separately, and the tests tap it
            // to page or close the message as well.
            mentor = panel.AddComponent<MentorController>();
            Set(mentor, "mentorTextLabel", rightText);
            Set(mentor, "continueButton", rightContinue);
            Set(mentor, "continueLeftMentorButton", leftContinue);
            Set(mentor, "continueLabel", rightLabel);
            Set(mentor, "lockScreen", lockScreen);
            Set(mentor, "mentorLeftRightController", sides);
            Set(mentor, "MentorHider", hider);
        }

        /// <summary>
        /// Make attaches the UILabel through its type list, and the two mentor scripts are added
        /// afterwards. Every out parameter is assigned before the method returns.
        /// </summary>
        private static void Copy(GameObject side, out UILabel text, out MentorContinueButton button, out MentorContinueLabel label)
        {
            text = Make("Text", side.transform, typeof(UILabel)).GetComponent<UILabel>();
            button = Make("Continue", side.transform).AddComponent<MentorContinueButton>();
            label = Make("ContinueLabel", side.transform).AddComponent<MentorContinueLabel>();
        }

        /// <summary>
        /// Each action becomes its own SimpleClick operation, kept in the order given. For example,
        /// Piece(ShowMentor, Message) first opens the panel and then sets the text. Every piece
        /// shares the same name and origin, which does not matter because Tap sends OnClick
        /// straight to the object.
        /// </summary>
        private GameplayObject Piece(params GameplayAction[] actions)
        {
            GameplayOperation[] operations = new GameplayOperation[actions.Length];
            for (int i = 0; i < actions.Length; i++)
            {
                operations[i] = Op(GameplayEvent.SimpleClick, actions[i]);
            }
            return Piece("Piece", room, 0f, 0f, operations);
        }

        /// <summary>
        /// The key is stored on the action. The tests expect the localized text for that key on the
        /// labels, not the key itself.
        /// </summary>
        private static ShowMessageAction Message(string key)
        {
            return Act<ShowMessageAction>(a => a.MessageKey = key);
        }

        /// <summary>
        /// This checks every AudioSource in the scene and returns true as soon as one is playing a
        /// clip with the given name.
        /// </summary>
        internal static bool Playing(string sound)
        {
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
            {
                if (source.isPlaying && source.clip.name == sound)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// After Play the panel stays hidden until a piece shows it. Both labels carry the same
        /// page. Tapping the lock screen moves to the next page, shows the left continue button and
        /// plays the tap sound. Run(1f) lets one second of game time pass before the final tap,
        /// which goes past the last page and hides the panel, the lock screen and the left continue
        /// button.
        /// </summary>
        [Fact]
        public void MessagePagesOnEachTapAndBothSidesShowTheSamePage()
        {
            GameplayObject note = Piece(Act<ShowMentor>(), Message("hint_welcome"));
            Play();
            Assert.False(panel.activeSelf);

            Tap(note);
            Assert.True(panel.activeSelf);
            Assert.Equal("Welcome! Look around the room for clues.", rightText.text);
            Assert.Equal(rightText.text, leftText.text);
            Assert.False(Playing("Tap the screen"));

            Tap(lockScreen);
            Assert.Equal("Tap objects to pick them up, then use them from the inventory.", leftText.text);
            Assert.True(leftContinue.gameObject.activeSelf);
            Assert.True(Playing("Tap the screen"));

            Host.Run(1f);
            Tap(rightContinue);
            Assert.False(panel.activeSelf);
            Assert.False(lockScreen.gameObject.activeSelf);
            Assert.False(leftContinue.gameObject.activeSelf);
            Assert.True(Playing("Tap the screen"));
        }

        /// <summary>
        /// Closing the first message with the left continue button must reset paging. The second
        /// message therefore opens on its first page, with the lock screen and the right continue
        /// button active again.
        /// </summary>
        [Fact]
        public void TapPastTheLastPageHidesAndTheNextMessageStartsAtItsFirstPage()
        {
            GameplayObject door = Piece(Act<ShowMentor>(), Message("hint_locked"));
            GameplayObject note = Piece(Act<ShowMentor>(), Message("hint_welcome"));
            Play();

            Tap(door);
            Assert.Equal("It is locked. Maybe there is a key somewhere.", rightText.text);
            Tap(leftContinue);
            Assert.False(panel.activeSelf);

            Tap(note);
            Assert.True(panel.activeSelf);
            Assert.True(lockScreen.gameObject.activeSelf);
            Assert.True(rightContinue.gameObject.activeSelf);
            Assert.Equal("Welcome! Look around the room for clues.", rightText.text);
        }

        /// <summary>
        /// Showing one side always leaves the other side inactive. HideMentor switches off both the
        /// panel and the left copy.
        /// </summary>
        [Fact]
        public void ActionsShowTheLeftOrRightGuideAndHideIt()
        {
            GameplayObject toLeft = Piece(Act<ShowLeftMentor>());
            GameplayObject hide = Piece(Act<HideMentor>());
            GameplayObject toRight = Piece(Act<ShowRightMentor>());
            Play();

            Tap(toLeft);
            Assert.True(panel.activeSelf);
            Assert.True(left.activeSelf);
            Assert.False(right.activeSelf);

            Tap(hide);
            Assert.False(panel.activeSelf);
            Assert.False(left.activeSelf);

            Tap(toRight);
            Assert.True(panel.activeSelf);
            Assert.True(right.activeSelf);
            Assert.False(left.activeSelf);
        }

        /// <summary>
        /// With ActivateMentorOnStart set, Play() shows the StartMentorInstruction message on its
        /// own, with the hider active. A tap on the hider closes the panel and the hider and plays
        /// the tap sound. ShowGameMentor then reopens the panel with a new key without the test
        /// holding any reference to it.
        /// </summary>
        [Fact]
        public void StartMessageHidesOnTheHiderAndShowGameMentorBringsThePanelBack()
        {
            mentor.ActivateMentorOnStart = true;
            Set(mentor, "StartMentorInstruction", "hint_welcome");
            Play();
            Assert.True(hider.activeSelf);
            Assert.Equal("Welcome! Look around the room for clues.", rightText.text);

            Tap(hider.transform);
            Assert.False(panel.activeSelf);
            Assert.False(hider.activeSelf);
            Assert.True(Playing("Tap the screen"));

            MentorController.ShowGameMentor("hint_locked");
            Assert.True(panel.activeSelf);
            Assert.Equal("It is locked. Maybe there is a key somewhere.", rightText.text);
        }
    }
}
