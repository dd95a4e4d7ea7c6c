using RalreLin;

namespace TestGame
{
    public class StartMain
    {
        public static PhysicsTestScene physicsTestScene;

        static void Main(string[] args)
        {
            physicsTestScene = new PhysicsTestScene("physics_test_scene");
            Engine.Game = new Game2("physics_test_scene");
            Engine.Game.Run("Title", 800, 600, 1, "enemy01A.png");
        }
    }
}
