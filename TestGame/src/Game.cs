/*
 * A test game that loads a texture, a text block and a laser sound, then starts background music
 * with a fade-in. Update reacts to key presses and to held keys. Render draws a rectangle, the
 * texture, the text and a circle. A shared counter, advanced by Timer.DeltaTime in Render, feeds a
 * sine that animates the texture's angle, the text's scale and the circle's radius.
 */
using System;
using RalreLin;
using SDL2;

namespace TestGame
{
    public class Game : BaseGame
    {
        private Texture texture = new Texture();
        private Text text = new Text();
        private Audio laser = new Audio();
        /// <summary>
        /// Angle given to the text; it starts at 30 and is changed only while Up or Down is held.
        /// </summary>
        private float rotation = 30.0f;
        /// <summary>
        /// Sum of DeltaTime values, added only in Render.
        /// </summary>
        private float counter = 0.0f;

        public override void Initialize()
        {
            texture.Create("enemy01A.png", SDL.SDL_RendererFlip.SDL_FLIP_NONE);
            texture.Opacity = 128.0f;

            text.Create("hello, world!!\nhow are you? :P\nf\nTAB Here!", "consola.ttf", 14, Color.RED, TextAlignment.Right);

            laser.Create("laser.wav");
            AudioManager.SetMusic("sfx_kakariko_village.wav", 128);
            AudioManager.FadeInMusic(5000);
        }

        public override void Update()
        {
            if (InputManager.KeyIsPressed(SDL.SDL_Keycode.SDLK_SPACE))
            {
                laser.Play();

                TextureManager.DestroyTexture(texture);
            }
            if (InputManager.KeyIsPressed(SDL.SDL_Keycode.SDLK_p))
            {
                laser.Pause();
            }
            if (InputManager.KeyIsPressed(SDL.SDL_Keycode.SDLK_u))
            {
                laser.UnPause();
            }
            if (InputManager.KeyIsPressed(SDL.SDL_Keycode.SDLK_t))
            {
                laser.TogglePause();
            }
            if (InputManager.KeyIsPressed(SDL.SDL_Keycode.SDLK_s))
            {
                laser.FadeOut(2000);
            }
            if (InputManager.KeyIsPressed(SDL.SDL_Keycode.SDLK_UP))
            {
                // Up and Down also change rotation further below, so one key press adjusts the
                // volume once and holding the key turns the text.
                laser.Volume++;
            }
            if (InputManager.KeyIsPressed(SDL.SDL_Keycode.SDLK_DOWN))
            {
                laser.Volume--;
            }

            if (InputManager.KeyIsHeld(SDL.SDL_Keycode.SDLK_UP))
            {
                rotation += Timer.DeltaTime;
            }
            if (InputManager.KeyIsHeld(SDL.SDL_Keycode.SDLK_DOWN))
            {
                rotation -= Timer.DeltaTime;
            }
        }

        public override void Render()
        {
            Renderer.FillRect(new Vector2(250, 200), new Vector2(100, 50), new Color(255, 0, 0, 255));

            // The angle maps the sine onto 0 to 360: a sine of 0 gives 180 and a sine of 1 gives
            // 360.
            texture.Draw(new Transform(new Vector2(250, 200), ((float)Math.Sin(counter) + 1) / 2.0f * 360.0f, Vector2.One * 4), true);
            text.Draw(new Transform(new Vector2(500, 300), rotation, Vector2.One * ((float)Math.Sin(counter) + 1) / 2.0f * 2.0f + 1.0f));
            // The counter advances after both draws, so the texture and the text use the old value
            // and the circle uses the new one.
            counter += Timer.DeltaTime;

            // The radius runs from 1 to 101; the +1 keeps it above zero when the sine is -1.
            DebugDraw.Circle(new Vector2(200, 400), ((float)Math.Sin(counter) + 1) / 2 * 100 + 1);
        }

        public override void Shutdown()
        {

        }
    }
}
