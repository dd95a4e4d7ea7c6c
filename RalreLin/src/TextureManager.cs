/*
 * Caches SDL texture handles in one static dictionary keyed by name. GetTexture loads image files
 * from Engine.GfxPath, and GetTextTexture builds textures from rendered text surfaces. Both return
 * the stored handle when the same key is requested again. The DestroyTexture overloads free a
 * handle and drop its key, and Shutdown frees every cached texture at once.
 */
using System;
using System.Collections.Generic;
using SDL2;
using System.Linq;

namespace RalreLin
{
    public static class TextureManager
    {
        public static Dictionary<string, IntPtr> Textures { get; private set; } = new Dictionary<string, IntPtr>();

        public static void Initialize()
        {

        }

        public static void Update()
        {

        }

        public static void Shutdown()
        {
            // Iterates a snapshot because DestroyTexture removes entries, and removing from the
            // dictionary while enumerating it directly would throw.
            foreach(KeyValuePair<string, IntPtr> pair in Textures.ToList())
            {
                DestroyTexture(pair.Key, pair.Value);
            }
            // Also drops entries whose handle is zero, which DestroyTexture leaves in place.
            Textures.Clear();
        }

        // used for sprties and background images only
        public static IntPtr GetTexture(string textureName)
        {
            // Repeated requests return the same handle, so destroying it affects every caller that
            // holds it.
            if (Textures.ContainsKey(textureName))
                return Textures[textureName];
            else
            {
                // this function loads in an image for the texture to use (only required image formats)
                IntPtr texture = SDL_image.IMG_LoadTexture(Renderer.SDLRenderer, Engine.GfxPath + textureName);
                if(texture == IntPtr.Zero)
                    throw new Exception(String.Format("The file '{0}' was not found or does not exist", textureName));
                // save the new texture
                Textures[textureName] = texture;
                return texture;
            }
        }
        public static IntPtr GetTextTexture(string text, IntPtr surface)
        {
            // On a cache hit the given surface is ignored; the caller still owns it and frees it.
            if (Textures.ContainsKey(text))
                return Textures[text];
            else
            {
                IntPtr texture = SDL.SDL_CreateTextureFromSurface(Renderer.SDLRenderer, surface);
                Textures[text] = texture;
                return texture;
            }
        }

        public static void DestroyTexture(string textureName, IntPtr texture)
        {
            // A zero handle leaves the cache untouched.
            if (texture != IntPtr.Zero)
            {
                Textures.Remove(textureName);
                SDL.SDL_DestroyTexture(texture);
            }
        }

        public static void DestroyTexture(Texture texture)
        {
            // Zeroing the Texture's handle afterwards makes a repeated call on the same object do
            // nothing.
            if (texture.SDLTexture != IntPtr.Zero)
            {
                Textures.Remove(texture.TextureName);
                SDL.SDL_DestroyTexture(texture.SDLTexture);
                texture.SDLTexture = IntPtr.Zero;
            }
        }
    }
}
