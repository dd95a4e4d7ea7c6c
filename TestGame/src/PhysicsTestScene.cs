/*
 * Builds a scene with three physics test players and a platform at y 468 beneath them, and keeps a
 * reference to each. Z is bound to a "destroy" action that removes player2 from the scene and
 * clears its field. OnEnter and OnExit do nothing.
 */
using RalreLin;

namespace TestGame
{
    public class PhysicsTestScene : Scene
    {
        private PhysicsTestPlayer player;
        private PhysicsTestPlayer2 player2;
        private PhysicsTestPlayer3 player3;
        private PhysicsTestPlatform platform;

        public PhysicsTestScene(string id, string tag = "") : base(id, tag)
        {

        }

        public override void Create()
        {
            base.Create();

            // Each object is added to the scene first and then created with its transform. player2
            // and player3 start at double scale.
            player = AddObject<PhysicsTestPlayer>();
            player.Create(new Transform(new Vector2(300, 100), 0, Vector2.One));

            player2 = AddObject<PhysicsTestPlayer2>();
            player2.Create(new Transform(new Vector2(400, 100), 0, Vector2.One * 2));

            player3 = AddObject<PhysicsTestPlayer3>();
            player3.Create(new Transform(new Vector2(100, 100), 0, Vector2.One * 2));
            
            platform = AddObject<PhysicsTestPlatform>();
            platform.Create(new Transform(new Vector2(50, 468)));

            // PhysicsTestPlayer binds W, A, S and D, and PhysicsTestPlayer2 binds the arrow keys,
            // so Z does not overlap their bindings.
            InputManager.AddAction("destroy", SDL2.SDL.SDL_Keycode.SDLK_z);
        }

        public override void Update()
        {
            base.Update();

            if(InputManager.ActionButtonIsPressed("destroy"))
            {
                // After the first press the field is null, so each later press passes null to
                // DestroyObject.
                DestroyObject(player2);
                player2 = null;
            }
        }

        public override void OnEnter()
        {
        }

        public override void OnExit()
        {
        }
    }
}
