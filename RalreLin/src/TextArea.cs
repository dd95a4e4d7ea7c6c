/*
 * Renders multi-line text by splitting it on newline characters and creating one TextBlock per
 * line. Blank lines get a null slot instead of a block, so each block's index still gives its
 * vertical position when Draw passes the index and line count to TextBlock.DrawLine. Create
 * fetches the font from FontManager, and Create, SetText and AppendText each rebuild every line.
 */
using SDL2;
using System;
using System.Collections.Generic;

namespace RalreLin
{
    public class TextArea : IRenderableObject
    {
        public string Text { get; private set; }
        public int FontSize { get; private set; }
        public string Fontname { get; private set; } = "";
        /// <summary>
        /// Fetched again only when Create receives a different font name or size. The starting
        /// values of an empty name and size 0 mean the first Create with a real font fetches it.
        /// </summary>
        private IntPtr Font;
        public Color ForegroundColor { get; private set; }

        /// <summary>
        /// Height of one line, measured on the letter A after the lines are built; DrawDebug uses
        /// it to find the middle of the block.
        /// </summary>
        int TextHeight = 0;
        public TextAlignment TextAlignment { get; private set; } = TextAlignment.LEFT;
        List<TextBlock> TextLines { get; set; }
        public Transform Transform = new Transform();



        public TextArea(string tag = "") : base(tag)
        {

        }

        ~TextArea()
        {
            Destroy();
        }

        public void Create(string text, string fontname, int size, Color fgColor = null, TextAlignment alignment = TextAlignment.LEFT)
        {
            TextLines = new List<TextBlock>();
            Text = text;
            bool fontChanged = Fontname != fontname || FontSize != size;
            FontSize = size;
            ForegroundColor = fgColor ?? Color.WHITE;
            TextAlignment = alignment;
            if (fontChanged)
            {
                Font = FontManager.GetFont(fontname, size);
            }
            Fontname = fontname;

            CreateLineTextures();
        }

        public override void Draw()
        {
            if (TextLines != null)
            {
                for (int i = 0; i < TextLines.Count; i++)
                {
                    if (TextLines[i] != null)
                    {
                        // Each line is given the area's Transform on every draw, so moving or
                        // rotating the area moves all of its lines.
                        TextLines[i].Transform = Transform;
                        TextLines[i].DrawLine(i, TextLines.Count);
                    }
                }
            }
        }
        internal override void DrawDebug()
        {
            DebugDraw.Plus(Transform.Position, Vector2.One * 10);
            // The pivot mark only applies to centred text. Casting to int and taking % 360 treats
            // 360 degrees as unrotated.
            if ((int)Transform.Rotation % 360 != 0 && TextAlignment == TextAlignment.CENTER)
            {
                // Distance from the first line down to the block's middle, which matches the pivot
                // TextBlock.DrawLine uses for centred lines. With TextHeight 20 and 3 lines it is
                // 30 - 10 = 20, the middle line's offset.
                float margin = TextHeight * TextLines.Count / 2f - (TextHeight / 2f);
                DebugDraw.Cross(Transform.Position + Vector2.UnitY * margin, Vector2.One * 10, Color.GREEN);
            }
        }

        public override void Destroy() => Dispose();
        public override void Dispose()
        {
            if (TextLines != null)
            {
                for (int i = 0; i < TextLines.Count; i++)
                    if (TextLines[i] != null)
                        TextLines[i].Destroy();
                TextLines.Clear();
            }
        }

        public void SetText(string text)
        {
            if (Text != text)
            {
                Text = text;
                CreateLineTextures();
            }
        }

        public void AppendText(string text)
        {
            if (text != "")
            {
                Text += text;
                CreateLineTextures();
            }
        }
        
        public void SetForegroundColor(Color color)
        {
            if (ForegroundColor != color)
            {
                ForegroundColor = color;

                // Needs Create to have run, because TextLines is null before that; the null
                // entries for blank lines are skipped.
                foreach (TextBlock line in TextLines)
                    if (line != null)
                        line.SetForegroundColor(color);
            }
        }

        private void CreateLineTextures()
        {
            for (int i = 0; i < TextLines.Count; i++)
            {
                if (TextLines[i] != null)
                {
                    TextLines[i].Destroy();
                    TextLines[i] = null;
                }
            }
            TextLines.Clear();

            // All-blank text leaves TextLines empty and skips measuring, so TextHeight keeps its
            // previous value.
            if (Text.Trim() != "")
            {
                string[] linesOfText = Text.Split('\n');

                for (int i = 0; i < linesOfText.Length; i++)
                {
                    if (linesOfText[i].Trim() != "")
                    {
                        TextBlock line = new TextBlock();
                        line.Create(linesOfText[i], Font, ForegroundColor, TextAlignment);

                        TextLines.Add(line);
                    }
                    else
                        TextLines.Add(null);
                }

                SDL_ttf.TTF_SizeText(Font, "A", out int w, out TextHeight);
            }
        }
    }
}
