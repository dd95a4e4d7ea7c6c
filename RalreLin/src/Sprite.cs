/*
 * Shows a single texture, loaded from a file with an optional color key, at an origin point; the
 * animated sprite classes derive from it and override its members. Draw and DrawDebug use the
 * parent's Transform when a parent is given, and the sprite's own Transform field otherwise.
 */
using SDL2;

namespace RalreLin
{
    public class Sprite : IRenderable
    {
        public Texture Texture { get; protected set; }
        public Vector2 OriginPoint { get; protected set; }

        /// <summary>
        /// IsHidden and Opacity both forward to Texture, so they need Create to have run first.
        /// </summary>
        public bool IsHidden
        {
            get => Texture.IsHidden;
            set => Texture.IsHidden = value;
        }

        public float Opacity
        {
            get => Texture.Opacity;
            set => Texture.Opacity = value;
        }

        /// <summary>
        /// Used only when the sprite has no parent; with a parent, changes to this field have no
        /// effect on drawing.
        /// </summary>
        public Transform Transform = new Transform();



        public Sprite(Entity parent = null) : base(parent)
        {

        }

        ~Sprite()
        {
            Destroy();
        }

        public void Create(string textureName, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
            => Create(textureName, Vector2.Zero, flip);
        public virtual void Create(string textureName, Vector2 originPoint, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
        {
            Texture = new Texture();
            Texture.Create(textureName, flip);
            
            OriginPoint = originPoint;
        }

        public void Create(string textureName, Color colorKey, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
            => Create(textureName, colorKey, Vector2.Zero, flip);
        public virtual void Create(string textureName, Color colorKey, Vector2 originPoint, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
        {
            Texture = new Texture();
            Texture.Create(textureName, colorKey, flip);

            OriginPoint = originPoint;
        }

        public override void Update()
        {

        }
        public override void Draw()
        {
            Transform parentTransform = Parent == null ? Transform : Parent.Transform;

            Texture.Draw(parentTransform, OriginPoint);
        }
        internal override void DrawDebug()
        {
            Transform parentTransform = Parent == null ? Transform : Parent.Transform;

            // Passes a zero rotation point, so only the origin plus sign is drawn, never the
            // rotation cross.
            Texture.DrawDebug(parentTransform, Vector2.Zero);
        }

        public override void Destroy() => Dispose();
        public override void Dispose()
        {
            Texture?.Destroy();
        }
    }
}
