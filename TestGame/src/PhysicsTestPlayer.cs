/*
 * A physics test entity moved with WASD, with E to jump. Create adds a sprite and a 32 by 32
 * collision box, binds five actions and configures physics with the velocity force type and a
 * gravity of 3. Update steps physics first. It then applies one force for each held direction key,
 * and a jump force on the E press check.
 */
using RalreLin;
using SDL2;

namespace TestGame
{
    public class PhysicsTestPlayer : Entity
    {
        /// <summary>
        /// Assigned in Create; nothing else in this class reads it.
        /// </summary>
        private CollisionBox PlayerCollision;

        //PHYSICS VARS
        private int Speed = 100;
        private int JumpForce = 500;

        public PhysicsTestPlayer(string tag = "") : base(tag)
        {
            
        }

        ~PhysicsTestPlayer()
        {
            Destroy();
        }

        public override void Create(Transform transform)
        {
            base.Create(transform);

            Sprite playerSprite = AddComponent<Sprite>("player_sprite");
            playerSprite.Create("physicsTest_player.png", Vector2.One / 2);

            PlayerCollision = AddComponent<CollisionBox>();
            PlayerCollision.Create(32, 32, Vector2.One / 2, true);

            InputManager.AddAction("player_move_left", SDL.SDL_Keycode.SDLK_a);
            InputManager.AddAction("player_move_right", SDL.SDL_Keycode.SDLK_d);
            InputManager.AddAction("player_move_up", SDL.SDL_Keycode.SDLK_w);
            InputManager.AddAction("player_move_down", SDL.SDL_Keycode.SDLK_s);
            InputManager.AddAction("player_move_jump", SDL.SDL_Keycode.SDLK_e);

            Physics.Create(1000, 0, false);

            // The ApplyForce calls in Update pass no force type, whereas Character passes VELOCITY
            // to each call.
            Physics.ForceType = ForceType.VELOCITY;

            Physics.GlobalGravity = 3;
        }

        public override void Update()
        {
            base.Update();

            Physics.Update();

            // dir accumulates across the checks, and each held key applies a force along the
            // direction built so far. Holding A and W applies (-1,0)*100, then (-1,-1) normalized
            // * 100, about (-70.7,-70.7). Holding A and D applies (-1,0) and then (1,0).
            Vector2 dir = Vector2.Zero;
            if(InputManager.ActionButtonIsHeld("player_move_left"))
            {
                dir.X = -1;
                Physics.ApplyForce(dir.Normalized() * Speed);
            }
            if (InputManager.ActionButtonIsHeld("player_move_right"))
            {
                dir.X = 1;
                Physics.ApplyForce(dir.Normalized() * Speed);
            }

            if (InputManager.ActionButtonIsHeld("player_move_up"))
            {
                dir.Y = -1;
                Physics.ApplyForce(dir.Normalized() * Speed);
            }
            if (InputManager.ActionButtonIsHeld("player_move_down"))
            {
                dir.Y = 1;
                Physics.ApplyForce(dir.Normalized() * Speed);
            }

            if(InputManager.ActionButtonIsPressed("player_move_jump"))
            {
                // The jump replaces dir instead of adding to it, so its force is straight up:
                // (0,-1)*500. It uses the Pressed check rather than Held.
                dir = -Vector2.UnitY;
                Physics.ApplyForce(dir.Normalized() * JumpForce);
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
