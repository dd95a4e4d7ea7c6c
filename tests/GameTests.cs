using System;
using SDL2;
using TestGame;
using Xunit;
using static RalreLin.Tests.Harness;

namespace RalreLin.Tests
{
    // TestGame's jobs, through the game's own scenes and Game2
    public class GameTests : IDisposable
    {
        public GameTests() => Start("physics_test_scene");
        public void Dispose() => Stop();

        [Fact]
        public void StartOpensTheWindowOnThePhysicsSceneAndEscEndsIt()
        {
            Assert.Equal("Title", MainTitle);
            Assert.Equal(new Vector2(800, 600), MainWindowSize);
            Assert.Equal("physics_test_scene", MainSceneID);
            Assert.Equal(30, MainTargetFPS);
            Assert.True(MainReturned);

            Frames();
            Assert.Equal(new Color(100, 100, 100), Pixel(790, 590));
        }
    }
}
