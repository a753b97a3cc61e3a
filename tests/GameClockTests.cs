/*
 * Tests the scene loader and the pausable game clock. A delayed load switches scenes only after
 * its delay, and a load without a delay passes through the loading scene for one frame. Pausing
 * freezes game time and pausable audio and tells listeners once per actual change.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The scene loading and the game clock that the jobs rest on.</summary>
    public class GameClockTests : GameTest
    {
        [Fact]
        public void ASceneLoadsAfterItsDelayAndThroughTheLoadingScreenWhenAsked()
        {
            Player.Register("map", () => new GameObject("Map"));
            Player.Register("loading", () => new GameObject("Loading"));
            Player.Register("title", () => { });
            Player.Start("title");

            // Nothing loads at 0.45 s into the 0.5 s delay; the switch to map comes by 0.55 s.
            LoadingManager.LoadScene(EProjectScene.Map, 0.5f, false);
            Player.Run(0.45f);
            Assert.Equal("title", Application.loadedLevelName);
            Player.Run(0.1f);
            Assert.Equal("map", Application.loadedLevelName);

            LoadingManager.LoadScene(EProjectScene.Title);
            Player.Frame();
            Assert.Equal("loading", Application.loadedLevelName);
            Player.Frame();
            Assert.Equal("title", Application.loadedLevelName);
        }

        [Fact]
        public void PausingStopsGameTimeAndTellsTheListenersOfEachChange()
        {
            GameObject music = new GameObject("Music", typeof(AudioSource), typeof(PausableAudioSource));
            AudioSource source = music.GetComponent<AudioSource>();
            source.clip = new AudioClip("theme", 60f);
            music.GetComponent<PausableAudioSource>().PlayPausable();
            int calls = 0;
            TimeManager.AddPauseListener(p => calls++);

            // A second pause in a row is not a new change: the final count of 2 is this pause plus
            // the resume done by Reset.
            TimeManager.Pause(true);
            TimeManager.Pause(true);
            Player.Frame();
            Assert.Equal(0f, TimeManager.deltaTime);
            Assert.False(source.isPlaying);

            TimeManager.Reset();
            Player.Frame();
            Assert.True(TimeManager.deltaTime > 0f);
            Assert.True(source.isPlaying);
            Assert.Equal(2, calls);
        }
    }
}
