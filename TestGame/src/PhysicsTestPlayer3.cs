using RalreLin;
using SDL2;

namespace TestGame
{
    public class PhysicsTestPlayer3 : Entity
    {
        /// <summary>
        /// Assigned in Create; nothing else in this class reads it.
        /// </summary>
        private CollisionCircle PlayerCollision;

        //PHYSICS VARS
        private int Speed = 5;
        private int JumpForce = 150;

        public PhysicsTestPlayer3(string tag = "") : base(tag)
        {

        }

        ~PhysicsTestPlayer3()
        {
            Destroy();
        }

        public override void Create(Transform transform)
        {
            base.Create(transform);

            Sprite playerSprite = AddComponent<Sprite>("player_sprite");
            playerSprite.Create("physicsTest_circle.png", Vector2.One / 2);

            PlayerCollision = AddComponent<CollisionCircle>();
            PlayerCollision.Create(16, true);

            InputManager.AddAction("player3_move_left", SDL.SDL_Keycode.SDLK_j);
            InputManager.AddAction("player3_move_right", SDL.SDL_Keycode.SDLK_l);
            InputManager.AddAction("player3_move_up", SDL.SDL_Keycode.SDLK_i);
            InputManager.AddAction("player3_move_down", SDL.SDL_Keycode.SDLK_k);
            InputManager.AddAction("player3_move_jump", SDL.SDL_Keycode.SDLK_p);

            Physics.Create(150, 0, true);

            // The ApplyForce calls in Update pass no force type and use the same magnitudes as
            // PhysicsTestPlayer2.
            Physics.ForceType = ForceType.IMPULSE;

            Physics.GlobalGravity = 3;
        }

        public override void Update()
        {
            base.Update();

            Physics.Update();

            Vector2 dir = Vector2.Zero;
            if (InputManager.ActionButtonIsHeld("player3_move_left"))
            {
                dir.X = -1;
                Physics.ApplyForce(dir.Normalized() * Speed);
            }
            if (InputManager.ActionButtonIsHeld("player3_move_right"))
            {
                dir.X = 1;
                Physics.ApplyForce(dir.Normalized() * Speed);
            }

            if (InputManager.ActionButtonIsHeld("player3_move_up"))
            {
                dir.Y = -1;
                Physics.ApplyForce(dir.Normalized() * Speed);
            }
            if (InputManager.ActionButtonIsHeld("player3_move_down"))
            {
                dir.Y = 1;
                Physics.ApplyForce(dir.Normalized() * Speed);
            }

            if (InputManager.ActionButtonIsPressed("player3_move_jump"))
            {
                // dir is reset to straight up before the jump, so held direction keys don't tilt
                // it.
                dir = -Vector2.UnitY;
                // The extra multiplication by Vector2.UnitY is the only difference from
                // PhysicsTestPlayer2's jump.
                Physics.ApplyForce(dir.Normalized() * JumpForce * Vector2.UnitY);
            }
        }

        public override void Draw()
        {
            base.Draw();
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public override void OnEvent(Event _event)
        {
            
        }
    }
}
