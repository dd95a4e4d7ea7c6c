/*
 * The entry point constructs three scenes by ID. It then starts a Game2 with "physics_test_scene"
 * as its starting scene and runs it with a title, an 800 by 600 size and further arguments.
 */
using RalreLin;

namespace TestGame
{
    public class StartMain
    {
        public static PhysicsTestScene physicsTestScene;
        public static TestScene testScene;
        public static TestScene2 testScene2;

        static void Main(string[] args)
        {
            physicsTestScene = new PhysicsTestScene("physics_test_scene");
            testScene = new TestScene("test_scene");
            testScene2 = new TestScene2("test_scene2");
            // The ID given to Game2 matches the one passed to PhysicsTestScene.
            Engine.Game = new Game2("physics_test_scene");
            Engine.Game.Run("Title", 800, 600, 1, "enemy01A.png");
        }
    }
}
