/*
 * Sets up a player-controlled entity with an animated sprite sheet, a collision box and physics,
 * and turns WASD input into a velocity each Update. Create loads the sheet and registers the four
 * character actions. Update steps physics before it reads input. Destroy releases the sheet after
 * the base cleanup, and the finalizer also calls Destroy. An event with ID "test" removes the
 * components tagged "sprite".
 */
using RalreLin;
using SDL2;

namespace TestGame
{
    public class Character : Entity
    {
        /// <summary>
        /// Owned by this entity and released in Destroy.
        /// </summary>
        TextureSheet spriteSheet = new TextureSheet();

        public int Speed = 100;

        public Character(string tag = "") : base(tag)
        {

        }

        ~Character()
        {
            Destroy();
        }

        public override void Create(Transform transform)
        {
            base.Create(transform);

            spriteSheet.Create("zeldaTest.png", new Vector2(16, 26), 11, Vector2.One, Vector2.One);

            SheetSprite newSprite = AddComponent<SheetSprite>("sprite");
            newSprite.Create(spriteSheet, new Vector2(0.5f, 0.75f), 0, 10, 0.1f, AnimationType.LOOP);
            CollisionBox collider = AddComponent<CollisionBox>();
            collider.Create(16, 9, Vector2.One / 2, true);

            InputManager.AddAction("character_up", SDL.SDL_Keycode.SDLK_w);
            InputManager.AddAction("character_down", SDL.SDL_Keycode.SDLK_s);
            InputManager.AddAction("character_left", SDL.SDL_Keycode.SDLK_a);
            InputManager.AddAction("character_right", SDL.SDL_Keycode.SDLK_d);

            Physics.Create(1000, 1, false);
        }

        public override void Update()
        {
            base.Update();

            Physics.Update();

            // Opposite keys don't cancel; the later check wins. Holding up and down gives Y = 1,
            // and holding left and right gives X = 1.
            Vector2 dir = Vector2.Zero;
            if (InputManager.ActionButtonIsHeld("character_up"))
            {
                dir.Y = -1;
            }
            if (InputManager.ActionButtonIsHeld("character_down"))
            {
                dir.Y = 1;
            }
            if (InputManager.ActionButtonIsHeld("character_left"))
            {
                dir.X = -1;
            }
            if (InputManager.ActionButtonIsHeld("character_right"))
            {
                dir.X = 1;
            }

            // Normalizing keeps diagonal speed equal to straight speed. For example, (1,1) becomes
            // about (0.707,0.707), so at Speed 100 each axis gets about 70.7.
            Physics.ApplyForce(dir.Normalized() * Speed, ForceType.VELOCITY);
        }

        public override void Destroy()
        {
            base.Destroy();

            spriteSheet.Destroy();
        }

        public override void OnEvent(Event _event)
        {
            if (_event.EventID == "test")
            {
                RemoveComponentsByTag("sprite");
            }
        }
    }
}
