/*
 * Wraps one SDL software renderer for the window. BeginFrame clears each frame and EndFrame shows
 * it, and shapes drawn in between are shifted by Camera.Offset. Every drawing call sets the shared
 * SDL draw color through BackgroundFillColor, so that property holds whichever color was set last.
 * Update moves a fade alpha using Timer.DeltaTime and sends an event when the fade finishes, and
 * Render draws a full-window overlay while that alpha is nonzero.
 */
using System;
using static SDL2.SDL;
using static SDL2.SDL_image;

namespace RalreLin
{
    public static class Renderer
    {
        /// <summary>Returns the pointer to the 2D renderer</summary>
        public static IntPtr SDLRenderer { get; private set; } = IntPtr.Zero;

        /// <summary>
        /// Mid-grey and fully opaque; used at start-up and whenever a null color is assigned.
        /// </summary>
        internal static readonly Color DEFAULT_BG_FILL_COLOR = new Color(100, 100, 100, 255);

        private static Color bgFillColor = DEFAULT_BG_FILL_COLOR;
        /// <summary>Used to fill the window when it's cleared</summary>
        public static Color BackgroundFillColor
        {
            get => bgFillColor;
            private set
            {
                // A null value falls back to the default, and the color is pushed to SDL at once,
                // so it must not be set before the renderer exists.
                bgFillColor = value ?? DEFAULT_BG_FILL_COLOR;

                SDL_SetRenderDrawColor(SDLRenderer, bgFillColor.R, bgFillColor.G, bgFillColor.B, bgFillColor.A);
            }
        }

        public static void Initialize(float renderScale = 1f)
        {
            //Initialize all of the required SDK image extensions
            IMG_Init(IMG_InitFlags.IMG_INIT_JPG | IMG_InitFlags.IMG_INIT_PNG | IMG_InitFlags.IMG_INIT_TIF | IMG_InitFlags.IMG_INIT_WEBP);

            //Create the 2D renderer
            SDLRenderer = SDL_CreateRenderer(Engine.Window, -1, SDL_RendererFlags.SDL_RENDERER_SOFTWARE);
            // The scale applies to all later drawing; at a scale of 2, a 10 by 10 rectangle covers
            // 20 by 20 pixels.
            SDL_RenderSetScale(SDLRenderer, renderScale, renderScale);

            // Set after the renderer is created, so the SDL draw color call has a valid renderer.
            BackgroundFillColor = DEFAULT_BG_FILL_COLOR;
        }

        public static void Update()
        {
            //Handle fade in and out
            if (FadeType == FadeMode.FADE_OUT)
            {
                // Alpha grows by 255 per FadeSpeed seconds of scaled time. At FadeSpeed 1.5 and a
                // 1/30 s frame it rises about 5.67 per frame and reaches 255 after 45 frames. A
                // paused timer gives a DeltaTime of 0, which halts the fade.
                FadeAlpha += 255 * Timer.DeltaTime / FadeSpeed;

                // The truncated value is compared so the fade ends exactly once; resetting
                // FadeType stops further events.
                if ((int)FadeAlpha >= 255)
                {
                    FadeType = FadeMode.NONE;
                    FadeAlpha = 255;
                    EventManager.SendGameMessage(new Event("fade_out_complete"));
                }

                // Color is a reference type here (its parameters default to null), so this changes
                // the alpha of the shared Fade object in place.
                Fade.A = (byte)FadeAlpha;
            }
            else if (FadeType == FadeMode.FADE_IN)
            {
                // Mirror of the fade-out step, lowering alpha toward 0.
                FadeAlpha -= 255 * Timer.DeltaTime / FadeSpeed;

                if ((int)FadeAlpha <= 0)
                {
                    FadeType = FadeMode.NONE;
                    FadeAlpha = 0;
                    EventManager.SendGameMessage(new Event("fade_in_complete"));
                }

                Fade.A = (byte)FadeAlpha;
            }
        }

        public static void Render()
        {
            // Skipped entirely at alpha 0; otherwise it covers Engine.WindowSize in the fade color
            // through FillRect, placed against Camera.Offset so it covers the whole window.
            if (FadeAlpha != 0)
                FillRect(-Camera.Offset, Engine.WindowSize, Fade);
        }

        public static void Shutdown()
        {
            SDL_DestroyRenderer(SDLRenderer);

            //Quit the additional image extensions 
            IMG_Quit();
        }

        /// <summary>
        /// SDL_RenderClear fills with the current draw color, which is the value last stored in
        /// BackgroundFillColor.
        /// </summary>
        public static void BeginFrame() => SDL_RenderClear(SDLRenderer);

        public static void EndFrame() => SDL_RenderPresent(SDLRenderer);

        /// <summary>Sets the fill color the window</summary>
        public static void SetDrawColor(byte r, byte g, byte b, byte a = 255)
            => SetDrawColor(new Color(r, g, b, a));

        /// <summary>Sets the fill color the window</summary>
        public static void SetDrawColor(Color color)
            => BackgroundFillColor = color;

        internal static void UpdateFillColor()
        {
            SetDrawColor(BackgroundFillColor);
        }

        /// <summary>Draws a point on the screen</summary>
        public static void DrawPoint(Vector2 position, Color color = null)
        {
            SetDrawColor(color ?? Color.RED);
            // The world position plus Camera.Offset is rounded to the nearest pixel; X 10.6 with
            // an offset of -3 becomes 7.6 and lands on pixel 8.
            SDL_RenderDrawPoint(SDLRenderer, (int)Math.Round(position.X + Camera.Offset.X), (int)Math.Round(position.Y + Camera.Offset.Y));
        }

        /// <summary>Draws a line on the screen</summary>
        public static void DrawLine(Vector2 start, Vector2 end, Color color = null)
        {
            SetDrawColor(color ?? Color.RED);
            SDL_RenderDrawLine(SDLRenderer, (int)Math.Round(start.X + Camera.Offset.X), (int)Math.Round(start.Y + Camera.Offset.Y), (int)Math.Round(end.X + Camera.Offset.X), (int)Math.Round(end.Y + Camera.Offset.Y));
        }

        /// <summary>Draws a rectangle oultine on the screen</summary>
        public static void DrawRect(Vector2 position, Vector2 size, Color color = null)
        {
            // Unlike points and lines, rectangle coordinates and sizes are truncated: X 10.6 with
            // an offset of -3 gives 7, not 8.
            SDL_Rect rect = new SDL_Rect() { x = (int)(position.X + Camera.Offset.X), y = (int)(position.Y + Camera.Offset.Y), w = (int)size.X, h = (int)size.Y };
            SetDrawColor(color ?? Color.RED);
            SDL_RenderDrawRect(SDLRenderer, ref rect);
        }

        /// <summary>Draws a filled rectangle on the screen</summary>
        public static void FillRect(Vector2 position, Vector2 size, Color color = null)
        {
            SDL_Rect rect = new SDL_Rect() { x = (int)(position.X + Camera.Offset.X), y = (int)(position.Y + Camera.Offset.Y), w = (int)size.X, h = (int)size.Y };
            SetDrawColor(color ?? Color.RED);
            SDL_RenderFillRect(SDLRenderer, ref rect);
        }

        /// <summary>Draws a circle on the screen</summary>
        public static void DrawCircle(Vector2 position, float radius, Color color = null)
        {
            //Based on https://stackoverflow.com/a/59370204/9058337

            //Split the circle into 30 segments
            int seg = 30;
            Vector2 start = new Vector2(), end = new Vector2();
            // 360 / seg is integer division, giving 12 degrees per segment. It divides evenly only
            // because 30 is a divisor of 360; a seg value that does not divide 360 would leave the
            // last segment short of closing the circle.
            for (int i = 0; i < seg; i++)
            {
                //Draw the lines from start to end
                start.X = position.X + radius * (float)Math.Cos(i * (360 / seg) * Math.PI / 180);
                start.Y = position.Y + radius * (float)Math.Sin(i * (360 / seg) * Math.PI / 180);
                end.X = position.X + radius * (float)Math.Cos((i + 1) * (360 / seg) * Math.PI / 180);
                end.Y = position.Y + radius * (float)Math.Sin((i + 1) * (360 / seg) * Math.PI / 180);

                DrawLine(start, end, color);
            }
        }

        /// <summary>fade_out_complete and fade_in_complete are emitted when fading is done.</summary>
        private static Color Fade { get; set; } = Color.TRANSPARENT;
        /// <summary>
        /// Kept as a float beside Fade.A so that fractional per-frame steps accumulate instead of
        /// being lost to byte truncation.
        /// </summary>
        private static float FadeAlpha { get; set; } = 0;
        private static FadeMode FadeType { get; set; } = FadeMode.NONE;
        /// <summary>
        /// Seconds for a full fade from 0 to 255.
        /// </summary>
        private static float FadeSpeed { get; set; } = 1.5f;

        /// <summary>
        /// Keeps the current alpha, so changing the color mid-fade does not make the overlay jump.
        /// </summary>
        public static void SetFadeColor(Color color)
            => Fade = new Color(color.R, color.G, color.B, Fade.A);

        public static void SetFadeSpeed(float speed)
            => FadeSpeed = speed;

        /// <summary>Fade toward a color at a given speed</summary>
        /// <param name="speed">Time in seconds it takes to fade in/out. 
        /// If no value is supplied, the last used speed is used. Defaults to 0</param>
        /// <param name="color">Color to fade in/out. Defaults to black</param>
        public static void FadeOut(float speed = 0f, Color color = null)
        {
            // A speed of 0 keeps the previously set speed, and a null color keeps the current one.
            if (speed != 0) SetFadeSpeed(speed);
            if (color != null) SetFadeColor(color);
            FadeType = FadeMode.FADE_OUT;
            if (Fade.A == 255) FadeAlpha = Fade.A = 0;
        }

        /// <summary>Fade toward a color at a given speed</summary>
        /// <param name="speed">Time in seconds it takes to fade in/out. 
        /// If no value is supplied, the last used speed is used. Defaults to 0</param>
        /// <param name="color">Color to fade in/out. Defaults to black</param>
        public static void FadeIn(float speed = 0f, Color color = null)
        {
            if (speed != 0) SetFadeSpeed(speed);
            if (color != null) SetFadeColor(color);
            FadeType = FadeMode.FADE_IN;
            if (Fade.A == 0) FadeAlpha = Fade.A = 255;
        }
    }
}
