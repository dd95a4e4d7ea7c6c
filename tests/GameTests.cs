/*
 * Exercises TestGame's scenes and Game2 through the harness, the way a player would: keys are
 * pushed a frame at a time and the tests check positions, pixels, scene IDs and the engine state.
 * xUnit builds a new instance for each test, so the constructor starts a fresh game on
 * physics_test_scene and Dispose stops it even when an assertion fails. WatchedGame2 reports each
 * fade_in_complete event so the scene test can wait for fades, and Rest waits for a falling body
 * to settle.
 */
using System;
using TestGame;
using Xunit;
using static RalreLin.Tests.Harness;
using static SDL2.SDL.SDL_Keycode;

namespace RalreLin.Tests
{
    // TestGame's jobs, through the game's own scenes and Game2
    public class GameTests : IDisposable
    {
        /// <summary>
        /// The colour the tests expect wherever nothing is drawn on the physics scene.
        /// </summary>
        private static readonly Color GREY = new Color(100, 100, 100);

        // Game2, counting the fades in that end
        private class WatchedGame2 : Game2
        {
            private readonly Action fadedIn;

            public WatchedGame2(Action fadedIn) : base("test_scene") { this.fadedIn = fadedIn; }

            public override void OnEvent(Event _event)
            {
                // Reports before Game2 handles the event, so the callback sees each fade-in that
                // reaches the game.
                if (_event.EventID == "fade_in_complete") fadedIn();
                base.OnEvent(_event);
            }
        }

        public GameTests() => Start("physics_test_scene");
        public void Dispose() => Stop();

        private static T Get<T>() where T : Entity => (T)SceneManager.CurrentScene.GetObject<T>();

        // Runs frames until the entity's height stays put, and gives it
        private static float Rest(Entity entity)
        {
            // Heights are compared two frames apart with exact float equality, so the loop ends
            // only once the body stays at the same Y.
            float y;
            do
            {
                y = entity.Transform.Position.Y;
                Frames(2);
            } while (y != entity.Transform.Position.Y);
            return y;
        }

        [Fact]
        public void StartOpensTheWindowOnThePhysicsSceneAndEscEndsIt()
        {
            // These were captured by the watcher thread in Harness.Init while StartMain.Main ran;
            // MainReturned shows that the Esc it sent ended Main.
            Assert.Equal("Title", MainTitle);
            Assert.Equal(new Vector2(800, 600), MainWindowSize);
            Assert.Equal("physics_test_scene", MainSceneID);
            Assert.Equal(30, MainTargetFPS);
            Assert.True(MainReturned);

            Frames();
            // The bottom right corner is expected to show the clear colour.
            Assert.Equal(GREY, Pixel(790, 590));
        }

        [Fact]
        public void Player1MovesUnderWasdWithoutGravityHopsOnEAndStopsAtThePlatform()
        {
            PhysicsTestPlayer player = Get<PhysicsTestPlayer>();
            Frames(3);
            // Three frames without input leave player 1 where it started, so it feels no gravity.
            Assert.Equal(new Vector2(300, 100), player.Transform.Position);

            KeyDown(SDLK_d);
            Frames(2);
            Assert.Equal(100, player.Physics.Velocity.X);
            KeyUp(SDLK_d);
            Frames();
            float x = player.Transform.Position.X;
            Frames(2);
            Assert.True(x > 300);
            // The position is read one frame after D is released, and two more frames leave it
            // unchanged, so player 1 stops at once.
            Assert.Equal(x, player.Transform.Position.X);

            Tap(SDLK_e);
            // Smaller Y is higher, so E lifts player 1 by more than 10 within the tap's two
            // frames.
            Assert.True(player.Transform.Position.Y < 90);

            player.Transform.Position = new Vector2(300, 440);
            KeyDown(SDLK_s);
            Frames(15);
            // With S held from Y 440, player 1 is expected to stop between 445 and 452, on the
            // platform.
            Assert.InRange(player.Transform.Position.Y, 445, 452);
        }

        [Fact]
        public void Player2FallsOntoThePlatformAndArrowsPushItAndSpaceJumps()
        {
            PhysicsTestPlayer2 player = Get<PhysicsTestPlayer2>();
            player.Transform.Position = new Vector2(400, 380);
            // From Y 380 player 2 falls and settles between 430 and 436, on the platform.
            float rest = Rest(player);
            Assert.InRange(rest, 430, 436);

            KeyDown(SDLK_LEFT);
            Frames(3);
            Assert.True(player.Physics.Velocity.X <= -10);
            Assert.True(player.Transform.Position.X < 400);
            KeyUp(SDLK_LEFT);

            Tap(SDLK_SPACE);
            Frames();
            // The extra frame lets the jump carry player 2 more than 5 above its resting height.
            Assert.True(player.Transform.Position.Y < rest - 5);
        }

        [Fact]
        public void Player3CircleRestsOnThePlatformBoxAndJlPushItAndPJumps()
        {
            PhysicsTestPlayer3 player = Get<PhysicsTestPlayer3>();
            player.Transform.Position = new Vector2(100, 380);
            float rest = Rest(player);
            Assert.InRange(rest, 430, 436);

            KeyDown(SDLK_l);
            Frames(3);
            Assert.True(player.Transform.Position.X > 100);
            KeyUp(SDLK_l);

            Tap(SDLK_p);
            Frames();
            Assert.True(player.Transform.Position.Y < rest - 5);
        }

        [Fact]
        public void ZDestroysPlayer2AndASecondZDoesNothing()
        {
            Tap(SDLK_z);
            Assert.Null(SceneManager.CurrentScene.GetObject<PhysicsTestPlayer2>());
            // A second Z has nothing left to destroy, and the three other entities remain.
            Tap(SDLK_z);
            Assert.Equal(3, SceneManager.CurrentScene.GetObjectsByType<Entity>().Count);
        }

        [Fact]
        public void BackquoteTogglesTheDebugOverlayAndOutlines()
        {
            Frames();
            // Without debug mode the top left region shows only the clear colour.
            Assert.Equal(0, PixelsOtherThan(GREY, 10, 10, 80, 40));

            Tap(SDLK_BACKQUOTE);
            Frames();
            Assert.True(Engine.IsDebugMode);
            Assert.True(PixelsOtherThan(GREY, 10, 10, 80, 40) > 50);
            // Player 1 stands at (300, 100); 16 pixels to its left lies the edge of its outline.
            Assert.Equal(Color.RED, Pixel(284, 100)); // player 1's collision outline
            Assert.Equal(Color.WHITE, Pixel(300, 100)); // its origin cross

            Tap(SDLK_BACKQUOTE);
            Frames();
            Assert.False(Engine.IsDebugMode);
            Assert.Equal(0, PixelsOtherThan(GREY, 10, 10, 80, 40));
            Assert.NotEqual(Color.RED, Pixel(284, 100));
        }

        [Fact]
        public void EscOnReleaseOrClosingTheWindowQuits()
        {
            // Esc quits only on release.
            KeyDown(SDLK_ESCAPE);
            Assert.Equal(EngineState.RUNNING, Engine.EngineState);
            KeyUp(SDLK_ESCAPE);
            Assert.Equal(EngineState.QUIT, Engine.EngineState);

            // Set back by hand, since Push drains pending events only while the engine is running.
            Engine.EngineState = EngineState.RUNNING;
            SDL2.SDL.SDL_Event quit = new SDL2.SDL.SDL_Event { type = SDL2.SDL.SDL_EventType.SDL_QUIT };
            Push(quit);
            Frames();
            Assert.Equal(EngineState.QUIT, Engine.EngineState);
        }

        [Fact]
        public void TestScenesFadeIntoEachOtherWhenTheirCharacterTouchesTheirBox()
        {
            Stop();
            int fadesIn = 0;
            Start("test_scene", new WatchedGame2(() => fadesIn++));
            // Speeds the walk and the fades up to the highest scale the timer allows.
            Timer.TimeScale = 3;
            Assert.Equal(6, SceneManager.GetScene("test_scene2").LayerCount);

            KeyDown(SDLK_RIGHT);
            Frames();
            Assert.True(Camera.Position.X > 400);
            KeyUp(SDLK_RIGHT);

            Get<Character>().Transform.Position = new Vector2(350, 300);
            Assert.True(FramesUntil(() => SceneManager.CurrentScene.ID == "test_scene2"));
            // The second scene's clear colour is black and the first's is red, as checked after
            // the return.
            Assert.Equal(Color.BLACK, Pixel(790, 590));

            Assert.True(FramesUntil(() => fadesIn == 1));
            ((Entity)SceneManager.GetScene("test_scene").GetObject<Character>()).Transform.Position = new Vector2(200, 200);
            Get<Character>().Transform.Position = new Vector2(350, 300);
            Assert.True(FramesUntil(() => SceneManager.CurrentScene.ID == "test_scene"));
            Assert.Equal(Color.RED, Pixel(790, 590));
            Assert.True(FramesUntil(() => fadesIn == 2));
        }
    }
}
