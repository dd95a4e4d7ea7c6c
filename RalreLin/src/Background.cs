/*
 * Draws one full texture as a background whose position follows the camera by an adjustable
 * fraction on each axis. Wrap-around on either axis is passed straight through to the texture.
 * Create must run before Draw or the loop properties are used, because both go through Texture.
 */
using SDL2;

namespace RalreLin
{
    public class Background : IRenderableObject
    {
        public Texture Texture { get; private set; }
        public Vector2 Margin { get; set; }

        public bool LoopAroundScreenVertical
        {
            get => Texture.LoopAroundScreenVertical;
            set => Texture.LoopAroundScreenVertical = value;
        }
        public bool LoopAroundScreenHorizontal
        {
            get => Texture.LoopAroundScreenHorizontal;
            set => Texture.LoopAroundScreenHorizontal = value;
        }

        private float horizontalParallaxValue = 0;
        public float HorizontalParallaxValue
        {
            get => horizontalParallaxValue;
            set => horizontalParallaxValue = MathFunctions.Clamp01(value);
        }

        private float verticalParallaxValue = 0;
        public float VerticalParallaxValue
        {
            get => verticalParallaxValue;
            set => verticalParallaxValue = MathFunctions.Clamp01(value);
        }
        private Vector2 ParallaxValue => new Vector2(HorizontalParallaxValue, VerticalParallaxValue);



        public Background(string tag = "") : base(tag)
        {

        }

        ~Background()
        {
            Destroy();
        }

        public void Create(string textureName) => Create(textureName, Vector2.Zero);
        /// <summary>
        /// Destroys any earlier texture first, so calling Create again replaces the image rather
        /// than keeping two.
        /// </summary>
        public void Create(string textureName, Vector2 margin)
        {
            if (Texture != null)
                Texture.Destroy();
            Texture = new Texture();
            Texture.Create(textureName, SDL.SDL_RendererFlip.SDL_FLIP_NONE);

            Margin = margin;
        }

        public override void Draw()
        {
            // Texture.Draw adds Camera.Offset back, so the result is Margin + Offset * (1 -
            // parallax). A value of 0 scrolls with the scene and 1 stays fixed on screen; 0.5 with
            // an X offset of 100 lands 50 to the right of Margin.
            Texture.Draw(new Transform(Margin - (Camera.Offset * ParallaxValue)), false);
        }

        public override void Destroy() => Dispose();
        public override void Dispose()
        {
            Texture?.Destroy();
        }
    }
}
