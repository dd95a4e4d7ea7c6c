/*
 * Wraps one SDL texture, loaded from an image file or made from a rendered text surface, together
 * with the region of it to draw, its opacity, color tint, flip and wrap-around flags. The Create
 * overloads load the image and may then narrow TextureSize and TexturePosition to a sub-rectangle.
 * Draw maps that region to a screen rectangle using the Transform, the origin point and
 * Camera.Offset, and draws a second copy when wrap-around is on. Dispose hands the SDL handle to
 * Engine.Release along with the ShutdownCount recorded when the handle was set.
 */
using SDL2;
using System;
using System.Runtime.InteropServices;

namespace RalreLin
{
    public class Texture : IDisposable
    {
        private IntPtr sdlTexture;
        public IntPtr SDLTexture
        {
            get => sdlTexture;
            set
            {
                sdlTexture = value;
                // Runs on every assignment, including the reset to IntPtr.Zero in Dispose.
                shutdownCount = Engine.ShutdownCount;
            }
        }
        //Engine.ShutdownCount when the SDL texture was made
        private int shutdownCount;
        public string TextureName { get; private set; }
        public Vector2 TexturePosition { get; private set; }
        public Vector2 TextureSize { get; private set; }

        private float opacity = 255;
        public float Opacity
        {
            get => opacity;
            set
            {
                if (opacity != value)
                {
                    // Clamped with MathFunctions.Clamp against 0 and 255 before the byte cast. The
                    // SDL alpha mod is applied only when a handle exists; a value set before
                    // Create is stored, but Create does not pass it on.
                    opacity = MathFunctions.Clamp(0, value, 255);

                    if (SDLTexture != IntPtr.Zero)
                        SDL.SDL_SetTextureAlphaMod(SDLTexture, (byte)opacity);
                }
            }
        }

        private Color textureColorMod = Color.WHITE;
        public Color TextureColorMod
        {
            get => textureColorMod;
            set
            {
                if (textureColorMod != value)
                {
                    textureColorMod = value;

                    // Like Opacity, a tint set before Create is stored without reaching the SDL
                    // texture.
                    if (SDLTexture != IntPtr.Zero)
                        SDL.SDL_SetTextureColorMod(SDLTexture, value.R, value.G, value.B);
                }
            }
        }

        public SDL.SDL_RendererFlip TextureFlip { get; set; } = SDL.SDL_RendererFlip.SDL_FLIP_NONE;


        internal bool LoopAroundScreenVertical { get; set; } = false;
        internal bool LoopAroundScreenHorizontal { get; set; } = false;

        public bool IsHidden { get; set; } = false;



        public Texture()
        {

        }

        ~Texture()
        {
            Destroy();
        }

        public void Create(string textureName, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
        {
            TextureName = textureName;
            // IMG_LoadTexture returns IntPtr.Zero on failure, which is turned into an exception
            // naming the file.
            SDLTexture = SDL_image.IMG_LoadTexture(Renderer.SDLRenderer, Engine.GfxPath + TextureName);
            if (SDLTexture == IntPtr.Zero)
                throw new Exception(string.Format("The file '{0}' was not found or does not exist", TextureName));

            TextureSize = GetSize();
            TexturePosition = Vector2.Zero;
            TextureFlip = flip;
        }

        public void Create(string textureName, Color colorKey, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
        {
            TextureName = textureName;
            IntPtr surface = SDL_image.IMG_Load(Engine.GfxPath + TextureName);
            if (surface == IntPtr.Zero)
                throw new Exception(string.Format("The file '{0}' was not found or does not exist", TextureName));

            // Flag 1 enables the color key. The key color is mapped into the surface's own pixel
            // format, so pixels of exactly that RGB become transparent in the texture.
            SDL.SDL_SetColorKey(surface, 1, SDL.SDL_MapRGB(Marshal.PtrToStructure<SDL.SDL_Surface>(surface).format, colorKey.R, colorKey.G, colorKey.B));
            SDLTexture = SDL.SDL_CreateTextureFromSurface(Renderer.SDLRenderer, surface);
            SDL.SDL_FreeSurface(surface);

            TextureSize = GetSize();
            TexturePosition = Vector2.Zero;
            TextureFlip = flip;
        }

        public void Create(string textureName, Vector2 textureSize, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
        {
            Create(textureName, flip);
            // Narrows the drawn region to this size of the image. Together with the position
            // overloads below it selects one cell: for example, size (64, 64) at position (128, 0)
            // draws the third 64-pixel cell of a strip.
            TextureSize = textureSize;
            TexturePosition = Vector2.Zero;
        }

        public void Create(string textureName, Color colorKey, Vector2 textureSize, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
        {
            Create(textureName, colorKey, flip);
            TextureSize = textureSize;
            TexturePosition = Vector2.Zero;
        }

        public void Create(string textureName, Vector2 textureSize, Vector2 texturePosition, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
        {
            Create(textureName, textureSize, flip);
            TexturePosition = texturePosition;
        }

        public void Create(string textureName, Color colorKey, Vector2 textureSize, Vector2 texturePosition, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
        {
            Create(textureName, colorKey, textureSize, flip);
            TexturePosition = texturePosition;
        }

        public void CreateTextFromSurface(string text, IntPtr surface)
        {
            TextureName = text;
            SDLTexture = SDL.SDL_CreateTextureFromSurface(Renderer.SDLRenderer, surface);

            TextureSize = GetSize();
            TexturePosition = Vector2.Zero;
            TextureFlip = SDL.SDL_RendererFlip.SDL_FLIP_NONE;
        }

        public void Draw(Transform transform, bool DrawDebugOriginPoint = true)
            => Draw(transform, Vector2.Zero, DrawDebugOriginPoint);
        public void Draw(Transform transform, Vector2 originPoint, bool DrawDebugOriginPoint = true)
            => Draw(transform, originPoint, Vector2.Zero, DrawDebugOriginPoint);
        public void Draw(Transform transform, Vector2 originPoint, Vector2 rotationPoint, bool DrawDebugOriginPoint = true)
        {
            if (SDLTexture == IntPtr.Zero || IsHidden || Opacity == 0)
                return;

            Vector2 texSize = TextureSize * transform.Scale;
            // Example: a 32x32 texture at scale 2 with origin (0.5, 0.5) and position (100, 100),
            // with zero camera offset, gives a size of 64x64 and a top-left of (68, 68), centred
            // on the position.
            Vector2 texPos = transform.Position + Camera.Offset - (texSize * originPoint);

            if (Opacity != 0 && !IsHidden)
            {
                // Despite its name, srcRect is the screen rectangle: it goes in the destination
                // slot of SDL_RenderCopyEx. destRect, built from TexturePosition and TextureSize,
                // is the region read from the texture.
                SDL.SDL_Rect srcRect = new SDL.SDL_Rect()
                {
                    x = (int)texPos.X,
                    y = (int)texPos.Y,
                    w = (int)texSize.X,
                    h = (int)texSize.Y
                };
                // Wrapping reduces the screen position modulo the scaled size, so the first copy
                // starts within one texture width or height.
                if (LoopAroundScreenHorizontal)
                    srcRect.x = (int)(MathFunctions.Mod(texPos.X, texSize.X));
                if (LoopAroundScreenVertical)
                    srcRect.y = (int)(MathFunctions.Mod(texPos.Y, texSize.Y));

                SDL.SDL_Rect destRect = new SDL.SDL_Rect()
                {
                    x = (int)TexturePosition.X,
                    y = (int)TexturePosition.Y,
                    w = (int)TextureSize.X,
                    h = (int)TextureSize.Y
                };

                // Relative to the screen rectangle, so (0, 0) rotates around its top-left corner.
                SDL.SDL_Point rotPoint = new SDL.SDL_Point()
                {
                    x = (int)rotationPoint.X,
                    y = (int)rotationPoint.Y
                };

                SDL.SDL_RenderCopyEx(
                    Renderer.SDLRenderer,
                    SDLTexture,
                    ref destRect,
                    ref srcRect,
                    transform.Rotation,
                    ref rotPoint,
                    TextureFlip);

                if (LoopAroundScreenHorizontal || LoopAroundScreenVertical)
                {
                    if (LoopAroundScreenHorizontal)
                        srcRect.x = (int)(MathFunctions.Mod(srcRect.x, texSize.X * 2) - texSize.X);
                    if (LoopAroundScreenVertical)
                        srcRect.y = (int)(MathFunctions.Mod(srcRect.y, texSize.Y * 2) - texSize.Y);

                    SDL.SDL_RenderCopyEx(
                        Renderer.SDLRenderer,
                        SDLTexture,
                        ref destRect,
                        ref srcRect,
                        transform.Rotation,
                        ref rotPoint,
                        TextureFlip);
                }
            }
        }

        internal void DrawDebug(Transform transform, Vector2 rotationPoint, bool DrawDebugOriginPoint = true)
        {
            if (DrawDebugOriginPoint)
                DebugDraw.Plus(transform.Position, Vector2.One * 10);
            if (rotationPoint != Vector2.Zero)
                DebugDraw.Cross(rotationPoint + transform.Position, Vector2.One * 10, Color.GREEN);
        }

        public void Destroy()
        {
            Dispose();
        }

        public Vector2 GetSize()
        {
            // Reads the full pixel size of the SDL texture, ignoring any narrowed TextureSize.
            SDL.SDL_QueryTexture(SDLTexture, out uint format, out int access, out int w, out int h);
            return new Vector2(w, h);
        }

        public void Dispose()
        {
            if (SDLTexture != IntPtr.Zero)
            {
                // The handle is copied into a local so the deferred callback still has it after
                // the property is zeroed. Zeroing it means a repeated Destroy or the finalizer
                // does nothing.
                IntPtr texture = SDLTexture;
                Engine.Release(shutdownCount, () => SDL.SDL_DestroyTexture(texture));
                SDLTexture = IntPtr.Zero;
            }
        }
    }
}
