/*
 * Tests the engine's game loop, restarts, event routing, achievements and frame timer. HookedGame
 * counts each lifecycle hook, records the IDs of events it receives and runs a test-supplied
 * Script inside every Update. The Run-driven tests use that script to read pixels and to end the
 * loop by setting EngineState to QUIT. NewGame collects what earlier runs left and installs the
 * game as Engine.Game before Run; the other tests use Harness Start and Stop in try/finally.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using SDL2;
using TestGame;
using Xunit;
using static RalreLin.Tests.Harness;

namespace RalreLin.Tests
{
    // A game that counts its hooks, runs a script each update and keeps the events it gets
    public class HookedGame : BaseGame
    {
        public int Initialized, Updated, Rendered, ShutDown;
        /// <summary>
        /// Runs after Updated is incremented, so a script that reads Updated sees the number of the
        /// update in progress, counting from 1.
        /// </summary>
        public Action Script;
        public List<string> Events = new List<string>();

        /// <summary>
        /// Ready is evaluated as the base constructor's argument, so Harness.Init has run before
        /// BaseGame's constructor receives the scene ID.
        /// </summary>
        public HookedGame(string sceneID = "probe") : base(Ready(sceneID)) { }

        // The test scenes exist once the harness is set up
        private static string Ready(string sceneID)
        {
            Init();
            return sceneID;
        }

        public override void Initialize() => Initialized++;
        public override void Update()
        {
            Updated++;
            Script?.Invoke();
        }
        public override void Render() => Rendered++;
        public override void Shutdown() => ShutDown++;

        public override void OnEvent(Event _event)
        {
            Events.Add(_event.EventID.ToString());
            // Recording first and then calling the base keeps BaseGame's own event handling in
            // place.
            base.OnEvent(_event);
        }

        // Queues a key event from inside the game loop
        public static void Key(SDL.SDL_Keycode key, bool down)
        {
            // Pushes straight onto SDL's queue rather than through Harness.Push, whose Drain would
            // call BaseUpdate again from inside this Update.
            SDL.SDL_Event e = new SDL.SDL_Event { type = down ? SDL.SDL_EventType.SDL_KEYDOWN : SDL.SDL_EventType.SDL_KEYUP };
            e.key.keysym.sym = key;
            SDL.SDL_PushEvent(ref e);
        }
    }

    public class EngineTests
    {
        private static HookedGame NewGame()
        {
            CollectGarbage();
            HookedGame game = new HookedGame();
            Engine.Game = game;
            return game;
        }

        [Fact]
        public void RunCallsTheHooksAndClearsEachFrameWithItsColour()
        {
            HookedGame game = NewGame();
            Color seen = null;
            game.Script = () =>
            {
                // On the third update the pixel read shows what the second render drew; the counts
                // asserted below expect the frame in which QUIT is set to be rendered as well.
                if (game.Updated < 3) return;
                seen = Pixel(5, 5); // what the last frame drew
                Engine.EngineState = EngineState.QUIT;
            };

            game.Run("Run", 320, 240, 1, new Color(10, 20, 30));

            Assert.Equal(new Color(10, 20, 30), seen);
            Assert.Equal(new[] { 1, 3, 3, 1 }, new[] { game.Initialized, game.Updated, game.Rendered, game.ShutDown });
        }

        [Fact]
        public void RestartShutsTheGameDownAndInitializesItAgainAndItGoesOn()
        {
            HookedGame game = NewGame();
            int overlayBefore = 0, overlayAfter = 0;
            game.Script = () =>
            {
                // Restart does not reset Updated, so cases 7 to 11 run after the restart:
                // backquote is pressed at 1 and 7, released at 3 and 9, and the overlay region is
                // counted at 5 and 11.
                switch (game.Updated)
                {
                    case 1: case 7: HookedGame.Key(SDL.SDL_Keycode.SDLK_BACKQUOTE, true); break;
                    case 3: case 9: HookedGame.Key(SDL.SDL_Keycode.SDLK_BACKQUOTE, false); break;
                    case 5:
                        overlayBefore = PixelsOtherThan(new Color(100, 100, 100), 10, 10, 60, 30);
                        game.Restart();
                        break;
                    case 11:
                        overlayAfter = PixelsOtherThan(new Color(100, 100, 100), 10, 10, 60, 30);
                        Engine.EngineState = EngineState.QUIT;
                        break;
                }
            };

            game.Run("Restart", 320, 240, 1, "");

            // Each count is 2: Initialize runs once from Run and once from Restart, and Shutdown
            // runs once from Restart and once when the loop quits.
            Assert.Equal(2, game.Initialized);
            Assert.Equal(2, game.ShutDown);
            Assert.Equal(11, game.Updated);
            Assert.True(overlayBefore > 20);
            Assert.True(overlayAfter > 20); // the debug overlay is made again with the new renderer
        }

        [Fact]
        public void EventsReachTheirReceiverAndTheGame()
        {
            HookedGame game = NewGame();
            Start("probe", game);
            try
            {
                Character character = SceneManager.CurrentScene.AddObject<Character>();
                character.Create(new Transform(new Vector2(100, 100)));
                Assert.Single(character.GetComponentsByTag("sprite"));

                // TestGame's Character is expected to drop its sprite component when a test event
                // is addressed to it.
                EventManager.SendMessage(new Event("test", null, character));
                Assert.Empty(character.GetComponentsByTag("sprite"));

                EventManager.SendGameMessage(new Event("ping"));
                // Only ping is recorded, so the message addressed to the character did not also
                // reach the game.
                Assert.Equal(new[] { "ping" }, game.Events);
            }
            finally { Stop(); }
        }

        [Fact]
        public void AchievementsAreAddedCompletedOnceAndRemoved()
        {
            Start("probe");
            try
            {
                AchievementManager.AddAchievement("First", "Start the game", 10);
                AchievementManager.AddAchievement("Second", "With a thumbnail", "enemy01A.png", 5, true);
                Assert.Equal("Achievement with title First already exists.",
                    Assert.Throws<Exception>(() => AchievementManager.AddAchievement("First", "Again", 1)).Message);

                AchievementManager.CompleteAchievement("First");
                // Completing twice still adds First's 10 points once, so with Second's 5 the total
                // is 15.
                AchievementManager.CompleteAchievement("First");
                AchievementManager.CompleteAchievement("Second");
                int points = (int)typeof(AchievementManager).GetProperty("AchievementPoints", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Assert.Equal(15, points);

                AchievementManager.RemoveAchievement("First");
                Assert.Equal("Achievement with title First does not exist.",
                    Assert.Throws<Exception>(() => AchievementManager.CompleteAchievement("First")).Message);
                Assert.Throws<Exception>(() => AchievementManager.RemoveAchievement("First"));
            }
            finally { Stop(); }
        }

        [Fact]
        public void TimerCapsFramesAtTheTargetRateAndScalesAndPausesDeltaTime()
        {
            Init();
            Timer.TargetFPS = 20;
            Timer.Initialize();
            try
            {
                // At 20 FPS a frame is due every 50 ms, so an Update straight after Initialize
                // returns false, while each 60 ms sleep makes the next one due.
                Assert.False(Timer.Update()); // too early for the next frame
                Thread.Sleep(60);
                Assert.True(Timer.Update());
                // About 0.06 s is expected; the range leaves room for scheduling delay.
                Assert.InRange(Timer.DeltaTime, 0.05f, 0.5f);
                Assert.Equal(1u, Timer.FrameCount);

                Timer.TimeScale = 10;
                // The setter caps the scale, so 10 reads back as 3.
                Assert.Equal(3, Timer.TimeScale);
                Timer.TimeScale = 2;
                Thread.Sleep(60);
                Assert.True(Timer.Update());
                // With a scale of 2 the 60 ms wait gives about 0.12 s.
                Assert.InRange(Timer.DeltaTime, 0.1f, 1f);
                Assert.InRange(Timer.FPS, 1, 20); // unscaled

                Timer.IsPaused = true;
                Thread.Sleep(60);
                Assert.True(Timer.Update());
                // While paused a frame still runs, but DeltaTime is 0.
                Assert.Equal(0, Timer.DeltaTime);
            }
            finally
            {
                // Puts back the 30 FPS target that StartMain sets, since Timer's settings are
                // static and outlive the test.
                Timer.TargetFPS = 30;
                Timer.Initialize();
            }
        }
    }
}
