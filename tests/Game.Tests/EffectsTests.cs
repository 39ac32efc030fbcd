using System.Collections.Generic;
using EscapeEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Sounds, particles and animations started by the actions of a tapped object in a room.
    /// </summary>
    public class EffectsTests : LevelTest
    {
        private readonly GameLocation room;

        public EffectsTests()
        {
            room = Location<GameLocation>("Room", isRoot: true);
        }

        private GameplayObject Trigger(GameplayAction action)
        {
            // The room's child count at call time makes the name, so triggers made one after
            // another under the room get different names. Each sits at x -300 with one
            // simple-click operation.
            return Piece("Trigger" + room.transform.childCount, room, -300f, 0f, Op(GameplayEvent.SimpleClick, action));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SoundActionPlaysUnlessSoundEffectsAreMuted(bool muted)
        {
            GameplayObject bell = Trigger(Act<PlaySoundAction>(a => a.audioName = "Bell"));
            Play();
            // Muting is set after Play, so it is the value the manager holds when the tap plays
            // the sound.
            GameManager.Instance.AudioManager.MuteSFX = muted;

            Tap(bell);

            Assert.Equal(!muted, MentorTests.Playing("Bell"));
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void ParticleStartsAtTheObjectAndGoesWithTheRoomAsAsked(bool moveWithObject, bool remove)
        {
            GameplayObject lamp = Piece("Lamp", room, 200f, 100f);
            GameplayObject trigger = Trigger(Act<StartParticleAction>(a =>
            {
                a.particleName = "Sparkle";
                a.actionObject = lamp;
                a.moveWithActionObject = moveWithObject;
                a.removeWhenDisable = remove;
            }));
            Play();

            Tap(trigger);
            ParticleSystem particle = Object.FindObjectOfType<ParticleSystem>();
            Assert.True(particle.isPlaying);
            // The particle's renderer is expected at sorting order 1 whichever parent it gets.
            Assert.Equal(1, particle.GetComponent<Renderer>().sortingOrder);
            Assert.Same(moveWithObject ? lamp.transform : room.transform, particle.transform.parent);
            // When it follows the object, the particle sits at the lamp's origin. Otherwise it
            // sits under the room at the lamp's position, 200,100. Z is -1 either way.
            Assert.Equal(moveWithObject ? new Vector3(0f, 0f, -1f) : new Vector3(200f, 100f, -1f), particle.transform.localPosition);

            // Deactivating the room and running one frame removes the particle only when
            // removeWhenDisable is set. Unity's == null is true for a destroyed object.
            room.gameObject.SetActive(false);
            Host.Frame();
            Assert.Equal(remove, particle == null);
        }

        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 1)]
        public void HideParticleStopsTheObjectsEffectAndShowParticleRestartsIt(bool immediately, int left)
        {
            GameplayObject fire = Piece("Fire", room);
            ParticleSystem particle = fire.gameObject.AddComponent<ParticleSystem>();
            GameplayObject hide = Trigger(Act<HideParticle>(a => { a.ActionObject = fire; a.HideImmediatly = immediately; }));
            GameplayObject show = Trigger(Act<ShowParticle>(a => a.ActionObject = fire));
            Play();

            Tap(hide);
            Assert.False(particle.isPlaying);
            Assert.False(particle.playOnAwake);
            Assert.False(particle.enableEmission);
            // Hiding immediately clears the particles already out, leaving 0. Otherwise they are
            // left to run out, which here is one.
            Assert.Equal(left, particle.particleCount);

            // Showing restores all three flags the hide cleared.
            Tap(show);
            Assert.True(particle.isPlaying);
            Assert.True(particle.playOnAwake);
            Assert.True(particle.enableEmission);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LayerControllerSetsThePanelOrElseTheParticleSortingOrder(bool panel)
        {
            GameObject layered = Make("Layered", level.transform, panel ? typeof(UIPanel) : typeof(ParticleSystem));
            if (!panel)
            {
                // Only the particle case needs a renderer added, as its sorting order is read from
                // it.
                layered.AddComponent<Renderer>();
            }
            Set(layered.AddComponent<UILayerController>(), "currentLayer", UILayerController.LayerPosition.popUpLayer);
            Play();

            // The pop-up layer maps to sorting order 3 on either target.
            Assert.Equal(3, panel ? layered.GetComponent<UIPanel>().sortingOrder : layered.GetComponent<Renderer>().sortingOrder);
        }

        private static AnimationClip Slide()
        {
            AnimationClip clip = new AnimationClip { name = "Slide" };
            // x runs linearly from 0 to 100 over 0.5 s, so after 0.2 s it is near 40 and one
            // second covers the whole clip.
            clip.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 0.5f, 100f));
            return clip;
        }

        [Theory]
        [InlineData(true, false, "0")]
        [InlineData(false, true, "100")]
        public void AnimationMovesTheObjectAndRaisesPositionAtBeginOrEnd(bool onBegin, bool onEnd, string raised)
        {
            GameplayObject drawer = Piece("Drawer", room);
            GameplayObject trigger = Trigger(Act<PlayAnimationAction>(a =>
            {
                a.ActionObject = drawer;
                a.AnimationClip = Slide();
                a.AnimationNotifyOnBeginFrame = onBegin;
                a.AnimationNotifyOnEndFrame = onEnd;
            }));
            Play();
            List<int> xs = new List<int>();
            // Subscribed after Play, so only changes caused by the tap are recorded.
            drawer.PositionChanged += (o, e) => xs.Add(e.NewPosition.x);

            Tap(trigger);
            Host.Run(1f);

            // The begin-frame notice raises once with x 0 and the end-frame notice once with x
            // 100, with none in between.
            Assert.Equal(raised, string.Join(",", xs));
            Assert.Equal(100f, drawer.transform.localPosition.x);
            Assert.False(drawer.AnimationIsPlaying);
        }

        [Fact]
        public void AnimationPausesResumesAndStops()
        {
            GameplayObject drawer = Piece("Drawer", room);
            GameplayObject play = Trigger(Act<PlayAnimationAction>(a =>
            {
                a.ActionObject = drawer;
                a.AnimationClip = Slide();
                a.AnimationNotifyEveryFrame = true;
            }));
            GameplayObject pause = Trigger(Act<PauseResumeAnimationAction>(a => a.ActionObject = drawer));
            GameplayObject stop = Trigger(Act<StopAnimationAction>(a => a.ActionObject = drawer));
            Play();
            int raised = 0, last = 0;
            bool fromLastFrame = true;
            drawer.PositionChanged += (o, e) =>
            {
                raised++;
                // Each change must start where the previous one ended. last starts at 0, the
                // clip's first x.
                fromLastFrame &= e.OldPosition.x == last;
                last = e.NewPosition.x;
            };

            Tap(play);
            Host.Run(0.2f);
            Tap(pause);
            // One frame lets the pause take hold before the position is sampled.
            Host.Frame();
            float paused = drawer.transform.localPosition.x;
            int raisedAtPause = raised;
            Host.Run(0.5f);
            // Paused mid-slide: the drawer is at neither end, does not move and raises no events
            // during the pause.
            Assert.InRange(paused, 1f, 99f);
            Assert.Equal(paused, drawer.transform.localPosition.x);
            Assert.Equal(raisedAtPause, raised);

            // The same trigger toggles, so the second tap resumes.
            Tap(pause);
            Host.Run(0.1f);
            Assert.True(drawer.transform.localPosition.x > paused);
            Assert.True(raised > raisedAtPause);

            Tap(stop);
            // Sampled with no frame after the stop, and no later frame may move the object.
            float stopped = drawer.transform.localPosition.x;
            Host.Run(0.5f);
            Assert.Equal(stopped, drawer.transform.localPosition.x);
            Assert.False(drawer.AnimationIsPlaying);
            Assert.True(fromLastFrame);
        }
    }
}
