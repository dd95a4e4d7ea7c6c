/*
 * Checks Audio and AudioManager against the FMOD Channel class. The channel counts the
 * milliseconds a sound has played at its pitch, adds no time while paused, and reports it playing
 * until that count passes its length plus its loops. Each test sleeps or runs frames, then reads
 * IsPlaying, Volume or the channel's own volume. The sleeps sit well clear of each computed end
 * time, so timer jitter does not flip a result. Tier volumes are static, so Dispose puts them back
 * after every test.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;
using static RalreLin.Tests.Harness;

namespace RalreLin.Tests
{
    // Audio through the FMOD stand-in, which keeps the time a sound has played
    public class AudioTests : IDisposable
    {
        public AudioTests() => Start("probe");

        public void Dispose()
        {
            Stop();
            // MasterVolume, SfxVolume and MusicVolume are static and would otherwise carry into
            // the next test, such as the 0.5 values the tier test sets.
            AudioManager.MasterVolume = AudioManager.SfxVolume = AudioManager.MusicVolume = 1;
            // Deleted recursively, so the folder goes even while it still holds files.
            Directory.Delete(Engine.SfxPath, true);
        }

        /// <summary>
        /// Names the file after its length, so sounds of different lengths get different files and
        /// different keys in AudioManager.Audios, which the first test shows is keyed by that name.
        /// </summary>
        private static Audio Create(int milliseconds, int loopCount = 0, AudioType type = AudioType.SFX)
        {
            Audio audio = new Audio();
            audio.Create(WriteWav("test_" + milliseconds + ".wav", milliseconds), type, 1f, loopCount);
            return audio;
        }

        [Fact]
        public void AudioPlaysPausesMutesStopsAndEndsWhenPlayedThrough()
        {
            Audio audio = Create(300);
            Assert.Same(audio, AudioManager.Audios["test_300.wav"]);
            Assert.False(audio.IsPlaying);

            audio.Play();
            Assert.True(audio.IsPlaying);
            audio.Pause();
            Assert.True(audio.IsPaused);
            Thread.Sleep(400);
            Assert.True(audio.IsPlaying); // paused time does not count
            audio.TogglePause();
            Assert.False(audio.IsPaused);
            audio.Mute();
            Assert.True(audio.IsMuted);
            audio.UnMute();
            Assert.False(audio.IsMuted);
            // About 450 ms of unpaused play passes, beyond the 300 ms length, so the channel now
            // reports the sound ended.
            Thread.Sleep(450);
            Assert.False(audio.IsPlaying);
            audio.Mute();
            Assert.False(audio.IsMuted); // only a playing audio mutes

            audio.Play();
            audio.Stop();
            Assert.False(audio.IsPlaying);
            Assert.Equal("The file 'missing.wav' was not found or does not exist",
                Assert.Throws<Exception>(() => new Audio().Create("missing.wav", AudioType.SFX, 0)).Message);
        }

        [Fact]
        public void LoopCountLoopPointsAndPitchSetHowLongAudioPlays()
        {
            // With one loop the channel plays until 200 + 1 × 200 = 400 ms, so it is still playing
            // at 300 ms and done at about 550 ms.
            Audio once = Create(200, 1);
            once.Play();
            Thread.Sleep(300);
            Assert.True(once.IsPlaying); // the second time through
            Thread.Sleep(250);
            Assert.False(once.IsPlaying);

            Audio looped = Create(201, 2);
            looped.LoopStart = 150; // plays 201, then 150 to 201 twice
            looped.Play();
            // The loop runs 201 − 150 = 51 ms, so the play ends at 201 + 2 × 51 = 303 ms, before
            // the 450 ms wait is over.
            Thread.Sleep(450);
            Assert.False(looped.IsPlaying);

            // A loop count of −1 makes the channel report playing however long it runs, until
            // Stop.
            Audio forever = Create(100, -1);
            forever.Play();
            Thread.Sleep(250);
            Assert.True(forever.IsPlaying);
            forever.Stop();

            Audio fast = Create(600);
            // The asserts show pitch clamped to 5 and pan to −1. At pitch 5 the 600 ms sound plays
            // through in 120 ms of real time, so it has ended by 300 ms.
            fast.Pitch = 9;
            Assert.Equal(5, fast.Pitch);
            fast.Pan = -2;
            Assert.Equal(-1, fast.Pan);
            fast.Play();
            Thread.Sleep(300);
            Assert.False(fast.IsPlaying);
        }

        [Fact]
        public void FadesMoveTheVolumeFrameByFrame()
        {
            // Looped forever, so the sound is still playing however many frames the fades take.
            Audio audio = Create(100, -1);
            audio.FadeIn(300);
            Assert.True(audio.IsPlaying);
            Assert.Equal(0, audio.Volume);
            Frames();
            Assert.InRange(audio.Volume, 0.01f, 0.99f);
            Assert.True(FramesUntil(() => audio.Volume == 1, 30));

            audio.FadeToVolume(0.5f, 100);
            Assert.True(FramesUntil(() => audio.Volume == 0.5f, 30));
            // A duration of 0 reaches the target volume on the next frame.
            audio.FadeToVolume(0.2f, 0);
            Frames();
            Assert.Equal(0.2f, audio.Volume);

            // A fade-out ends with the sound stopped and its volume set back to 1.
            audio.FadeOut(100);
            Assert.True(FramesUntil(() => !audio.IsPlaying, 30));
            Assert.Equal(1, audio.Volume);
        }

        // The volume the stand-in's channel was last given
        private static float ChannelVolume(Audio audio) =>
            (float)typeof(FMOD.Channel).GetField("volume", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(audio.FMODChannel);

        [Fact]
        public void VolumeTiersScaleWhatTheChannelPlaysOfTheirType()
        {
            // MusicVolume 3 is clamped to 1. The channel gets master × tier × own volume: the SFX
            // gets 0.5 × 0.5 × 1 = 0.25, and the music gets 0.5 × 1 × 1 = 0.5 once its fade-in
            // reaches 1.
            AudioManager.MasterVolume = 0.5f;
            AudioManager.SfxVolume = 0.5f;
            AudioManager.MusicVolume = 3;
            Assert.Equal(1, AudioManager.MusicVolume);

            Audio sfx = Create(100, -1), music = Create(101, -1, AudioType.MUSIC);
            sfx.Play();
            sfx.Play(); // played again, at the same volume
            Assert.Equal(1, sfx.Volume);
            Assert.Equal(0.25f, ChannelVolume(sfx));

            music.FadeIn(100);
            Assert.True(FramesUntil(() => music.Volume == 1, 30));
            Assert.Equal(0.5f, ChannelVolume(music));
        }
    }
}
