using System;
using System.Collections.Generic;
using SDL2;

namespace RalreLin
{
    public static class FontManager
    {
        #region Properties

        //Collection of all the Fonts
        private static Dictionary<string, Font?> Fonts { get; set; }

        #endregion Properties

        #region Methods

        //Initializes the FontManager
        public static void Initialize()
        {
            Fonts = new Dictionary<string, Font?>();
        }
        
        // Cleansup the FontManager
        public static void Shutdown()
        {
            foreach (string fontName in Fonts.Keys)
            {
                if (Fonts[fontName].HasValue) Fonts[fontName].Value.Destroy();
            }
        }

        //Open or create a Font based on name and pt size returns the SDL_Font
        public static IntPtr GetFont(string fontname, int size)
        {
            string key = $"{Font.GetKey(fontname, size)}";
            if (Fonts.ContainsKey(key))
                return Fonts[key].Value.SDLFont;

            Font font = new Font(fontname, size);
            Fonts[font.Key] = font;
            return font.SDLFont;
        }

        #endregion Methods
    }

    //Data struct to hold information about Fonts
    struct Font
    {
        public string Key;
        public IntPtr SDLFont;
        public int PtSize;

        //Load a Font based on font name and pt size
        public Font(string fontname, int ptsize)
        {
            //create SDL Font
            SDLFont = SDL_ttf.TTF_OpenFont(Engine.FontsPath + fontname, ptsize);
            if (SDLFont == IntPtr.Zero)
                throw new Exception("The file '" + fontname + "' was not found or does not exist");
            PtSize = ptsize;

            //Store it
            Key = GetKey(fontname, ptsize);
        }

        //Destroy the SDL Font
        public void Destroy()
        {
            SDL_ttf.TTF_CloseFont(SDLFont);
            SDLFont = IntPtr.Zero;
        }

        //Helper function to build a key for the Dictionary given a font name and size
        public static string GetKey(string fontname, int ptsize) => fontname + "|" + ptsize;

        //Class function overrides
        public override bool Equals(object obj)
        {
            if (!(obj is Font)) return base.Equals(obj);
            return SDLFont.Equals(((Font)obj).SDLFont) && (PtSize == ((Font)obj).PtSize);
        }
        public override int GetHashCode()
        {
            int hashCode = -1219616269;
            hashCode = hashCode * -1521134295 + EqualityComparer<IntPtr>.Default.GetHashCode(SDLFont);
            hashCode = hashCode * -1521134295 + PtSize.GetHashCode();
            return hashCode;
        } 
    }
}
