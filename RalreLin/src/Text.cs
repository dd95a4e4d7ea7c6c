/*
 * Renders a possibly multi-line string into one texture per line using an SDL_ttf font, then draws
 * those lines stacked downward from a transform. Create sets the text, color and alignment, opens
 * the font only when its name or size changed, and rebuilds the line textures. SetText, AppendText
 * and SetForegroundColor rebuild the textures only when something really changed, and they rely on
 * Create having run first. Destroy frees the line textures and hands the font close to
 * Engine.Release, and the finalizer calls it too.
 */
using System;
using SDL2;
using System.Collections.Generic;

namespace RalreLin
{
    public class Text
    {
        public string RawText { get; private set; }
        /// <summary>
        /// Lines as last rendered, after tab expansion; index i matches LineTextures[i], including
        /// blank lines that hold a null texture.
        /// </summary>
        string[] TextLines;
        // SDL_ttf library handles data types
        IntPtr Font;
        // Engine.ShutdownCount when the font was opened
        int FontShutdownCount;
        public int FontSize { get; private set; }
        public Color ForegroundColor { get; private set; }
        List<Texture> LineTextures = new List<Texture>();
        public TextAlignment TextAlignment { get; private set; } = TextAlignment.LEFT;
        /// <summary>
        /// Origin passed to each line's Texture.Draw as fractions of the texture: (0,0) for LEFT,
        /// (0.5,0.5) for CENTER and (1,0) for RIGHT.
        /// </summary>
        Vector2 AlignmentOriginPoint { get; set; } = Vector2.Zero;
        public string Fontname { get; private set; } = "";

        public Text() { }

        /// <summary>
        /// Releases the textures and font if Destroy was never called; calling Destroy again finds
        /// an empty list and a zero Font, so it does nothing.
        /// </summary>
        ~Text()
        {
            Destroy();
        }


        public void Create(string text, string fontname, int size, Color fgColor = null, TextAlignment alignment = TextAlignment.LEFT)
        {
            RawText = text;
            // A later Create with the same name and size, for example "a.ttf" at 12 twice, reuses
            // the open font instead of reopening it.
            bool fontChanged = !Fontname.Equals(fontname) || FontSize != size;
            FontSize = size;
            ForegroundColor = fgColor ?? Color.WHITE;
            TextAlignment = alignment;
            switch (TextAlignment)
            {
                case TextAlignment.LEFT:
                    AlignmentOriginPoint = Vector2.Zero;
                    break;
                case TextAlignment.CENTER:
                    AlignmentOriginPoint = Vector2.One / 2;
                    break;
                case TextAlignment.RIGHT:
                    AlignmentOriginPoint = Vector2.UnitX;
                    break;
            }
            if(fontChanged)
            {
                // The old handle is closed before the field is overwritten so it does not leak; if
                // the open below fails, Font is left zero.
                if (Font != IntPtr.Zero)
                    SDL_ttf.TTF_CloseFont(Font);
                Font = SDL_ttf.TTF_OpenFont(Engine.FontsPath + fontname, size);
                if (Font == IntPtr.Zero)
                    throw new Exception(String.Format("The file '{0}' was not found or does not exist", fontname));
                // Recorded so Destroy can pass Engine.Release the shutdown count that was current
                // when this font was opened.
                FontShutdownCount = Engine.ShutdownCount;
            }
            Fontname = fontname;
            // The textures are rebuilt on every Create, even when the font was reused.
            CreateTexture();
        }

        public void Draw(Transform transform)
        {
            // calculate an offset for each line of the text
            // SDL_ttf has a function to calculate pixel length for the loaded font based on the text
            int textWidth, textHeight;
            for (int i = 0; i < LineTextures.Count; i++)
            {
                if (LineTextures[i] != null)
                {
                    // Measures this line with the current font; only textHeight is used, both as
                    // the per-line step down and in the rotation pivot.
                    SDL_ttf.TTF_SizeText(Font, TextLines[i], out textWidth, out textHeight);
                    if (transform.Rotation != 0)
                    {
                        // For CENTER the pivot, measured from line i, lands on the middle of the
                        // whole block: with 3 lines of height h the vertical part is 1.5h, 0.5h
                        // and -0.5h for i = 0, 1, 2, which is 1.5h minus each line's own offset of
                        // i*h, all scaled.
                        Vector2 rotationCenter = TextAlignment == TextAlignment.CENTER ?
                        new Vector2(LineTextures[i].TextureSize.X * transform.Scale.X / 2, textHeight * transform.Scale.Y * (LineTextures.Count - 2 * i) / 2) : 
                        new Vector2(TextAlignment == TextAlignment.LEFT ? 0 : LineTextures[i].TextureSize.X * transform.Scale.X, 
                                    transform.Scale.Y * textHeight * (LineTextures.Count - i - LineTextures.Count));
                        LineTextures[i].Draw(new Transform(transform.Position + new Vector2(0, textHeight * i) * transform.Scale,
                            transform.Rotation, transform.Scale), AlignmentOriginPoint, rotationCenter, i == 0);
                    }
                    else
                    {
                        LineTextures[i].Draw(new Transform(transform.Position + new Vector2(0, textHeight * i) * transform.Scale,
                            transform.Rotation, transform.Scale), AlignmentOriginPoint, i == 0);
                    }
                }
            }
        }

        public void Destroy()
        {
            for (int i = 0; i < LineTextures.Count; i++)
            {
                if (LineTextures[i] != null)
                    LineTextures[i].Destroy();
            }
            LineTextures.Clear();

            if (Font != IntPtr.Zero)
            {
                // The local copy lets the deferred close keep this handle after Font is zeroed
                // below, so a repeated Destroy skips the font.
                IntPtr font = Font;
                Engine.Release(FontShutdownCount, () => SDL_ttf.TTF_CloseFont(font));
                Font = IntPtr.Zero;
                // Clearing the name makes the next Create reopen the font, even with the same name
                // and size.
                Fontname = "";
            }
        }

        public void SetText(string text)
        {
            // Rebuilds only for different text; Create must have run first so that RawText and
            // Font are set.
            if(!RawText.Equals(text))
            {
                RawText = text;
                CreateTexture();
            }
        }
        public void AppendText(string text)
        {
            // Appending "" would not change RawText, so the rebuild is skipped; "ab" plus "c"
            // becomes "abc" and all lines are re-rendered.
            if(!text.Equals(""))
            {
                RawText += text;
                CreateTexture();
            }
        }

        public void SetForegroundColor(Color color)
        {
            if (ForegroundColor != color)
            {
                ForegroundColor = color;
                CreateTexture();
            }
        }

        private void CreateTexture()
        {
            // clear all previous data
            if (LineTextures.Count != 0)
            {
                // Each old texture is destroyed before the list is cleared, so replacing the text
                // does not keep the previous renders alive.
                for (int i = 0; i < LineTextures.Count; i++)
                {
                    if (LineTextures[i] != null)
                        LineTextures[i].Destroy();
                }
                LineTextures.Clear();
            }
            // Text that is empty or only whitespace leaves LineTextures empty, so Draw renders
            // nothing, and TextLines keeps its previous lines.
            if (!RawText.Trim().Equals(""))
            {
                // split text into lines in case there are newline characters
                TextLines = RawText.Split('\n');
                for (int i = 0; i < TextLines.Length; i++)
                {
                    // create textures for each line
                    if (!TextLines[i].Trim().Equals(""))
                    {
                        // create a temporary surface texture that will produce the text as an image
                        TextLines[i] = TextLines[i].Replace("\t", "    ");
                        // Tabs were expanded to four spaces and written back into TextLines, so
                        // Draw measures the same string that was rendered.
                        IntPtr surface = SDL_ttf.TTF_RenderText_Solid(Font, TextLines[i], (SDL.SDL_Color)ForegroundColor);
                        Texture lineTexture = new Texture();
                        // The surface is needed only until the texture is built from it, so it is
                        // freed right after.
                        lineTexture.CreateTextFromSurface(TextLines[i], surface);
                        // free the surface from the memory
                        SDL.SDL_FreeSurface(surface);
                        // save the created texture for the current line
                        LineTextures.Add(lineTexture);
                    }
                    else
                        LineTextures.Add(null); // empty lines will have null textures
                }
            }
        }
    }
}
