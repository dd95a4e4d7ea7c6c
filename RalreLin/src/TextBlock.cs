/*
 * Renders one line of text whose backslash-separated parts can each take their own color, using
 * one Texture per part. Create, and any change of text or color, calls CreateTexture, which
 * rebuilds the textures from Text. DrawLine places the parts side by side and shifts them as a
 * whole for the chosen alignment. When the line is rotated, it gives every part a shared pivot so
 * the line turns as one piece. TextArea calls DrawLine with a line index and a line count to stack
 * several blocks.
 */
using SDL2;
using System;
using System.Collections.Generic;

namespace RalreLin
{
    // A single line of text
    public class TextBlock : IRenderableObject
    {
        public string Text { get; private set; }
        /// <summary>
        /// The parts of Text after splitting on backslashes, with the leading color letter removed
        /// from every part after the first; index i matches Textures[i].
        /// </summary>
        private string[] SplitText { get; set; }
        private IntPtr Font { get; set; }
        public Color ForegroundColor { get; private set; }

        public TextAlignment TextAlignment { get; private set; } = TextAlignment.LEFT;
        /// <summary>
        /// Fraction of the line's size to shift left and up: LEFT is (0, 0), CENTER is (0.5, 0.5)
        /// and RIGHT is (1, 0).
        /// </summary>
        private Vector2 AlignmentOriginPoint { get; set; } = Vector2.Zero;
        internal Vector2 RotationOriginPoint { get; set; } = Vector2.Zero;

        private List<Texture> Textures { get; set; }
        public Transform Transform = new Transform();



        public TextBlock(string tag = "") : base(tag)
        {

        }

        ~TextBlock()
        {
            Destroy();
        }

        public void Create(string text, string fontname, int size, Color fgColor = null, TextAlignment alignment = TextAlignment.LEFT)
        {
            Create(text, FontManager.GetFont(fontname, size), fgColor, alignment);
        }
        public void Create(string text, IntPtr font, Color fgColor = null, TextAlignment alignment = TextAlignment.LEFT)
        {
            Textures = new List<Texture>();

            Text = text;
            Font = font;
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
                default:
                    AlignmentOriginPoint = Vector2.Zero;
                    break;
            }

            CreateTexture();
        }

        public override void Draw() => DrawLine();
        internal void DrawLine(int lineIndex = 0, int numLines = 1)
        {
            int width, height, firstTextWidth, firstTextHeight;
            int textureOffsetX = 0;
            int textureOffsetY = 0;

            // SplitText no longer holds the color letters, so joining it measures the whole
            // visible line. Despite their names, this width and height belong to the full line,
            // not to the first part.
            SDL_ttf.TTF_SizeText(Font, string.Join("", SplitText), out firstTextWidth, out firstTextHeight);

            for (int i = 0; i < Textures.Count; i++)
            {
                SDL_ttf.TTF_SizeText(Font, SplitText[i], out width, out height);

                if (i != 0)
                {
                    SDL_ttf.TTF_SizeText(Font, SplitText[i - 1], out int prevTextWidth, out int prevTextHeight);
                    // textureOffsetX ends up as the summed width of all earlier parts, which is
                    // where part i starts.
                    textureOffsetX += prevTextWidth;
                    textureOffsetY += prevTextHeight;
                }

                if (Transform.Rotation != 0)
                {
                    RotationOriginPoint =
                        TextAlignment == TextAlignment.CENTER ? new Vector2(firstTextWidth * Transform.Scale.X / 2 - (textureOffsetX * Transform.Scale.X), firstTextHeight * Transform.Scale.Y * (numLines - (2 * lineIndex)) / 2) :
                        new Vector2(
                            TextAlignment == TextAlignment.LEFT ? -textureOffsetX : (firstTextWidth - textureOffsetX) * Transform.Scale.X,
                            Transform.Scale.Y * height * (numLines - lineIndex - numLines));

                    Textures[i].Draw(new Transform(Transform.Position + new Vector2((i == 0 ? 0 : textureOffsetX), firstTextHeight * lineIndex) * Transform.Scale, Transform.Rotation, Transform.Scale),
                        AlignmentOriginPoint * new Vector2((float)firstTextWidth / width, 1), RotationOriginPoint, i == 0 && lineIndex == 0);
                } else
                {
                    // Without rotation the pivot does not matter, so the overload that uses a zero
                    // rotation point is taken.
                    Textures[i].Draw(new Transform(Transform.Position + new Vector2((i == 0 ? 0 : textureOffsetX), firstTextHeight * lineIndex) * Transform.Scale, Transform.Rotation, Transform.Scale),
                        AlignmentOriginPoint * new Vector2((float)firstTextWidth / width, 1), i == 0 && lineIndex == 0);
                }
            }
        }
        internal override void DrawDebug()
        {
            DebugDraw.Plus(Transform.Position, Vector2.One * 10);
        }

        public override void Destroy() => Dispose();

        public void SetText(string text)
        {
            if (Text != text)
            {
                Text = text;
                CreateTexture();
            }
        }

        public void AppendText(string text)
        {
            if (text != "")
            {
                Text += text;
                CreateTexture();
            }
        }

        public void SetForegroundColor(Color color)
        {
            // Colors are baked into the rendered surfaces, so a color change has to rebuild every
            // texture; a null color is ignored.
            if (color != null && ForegroundColor != color)
            {
                ForegroundColor = color;
                CreateTexture();
            }
        }

        private void CreateTexture()
        {
            for (int i = 0; i < Textures.Count; i++)
                if (Textures[i] != null)
                    Textures[i].Destroy();
            Textures.Clear();

            if (Text.Trim() != "")
            {
                // Writes back into Text, so the stored text afterwards holds three spaces for each
                // tab.
                Text = Text.Replace("\t", "   ");
                SplitText = Text.Split('\\');
                for (int i = 0; i < SplitText.Length; i++)
                {
                    // A part without a known code falls back to ForegroundColor, not to the
                    // previous part's color.
                    Color fgColor = ForegroundColor;
                    // The first part never carries a color code. Every later non-empty part uses
                    // its first character as the code, which is removed whether it is known or
                    // not. Example: Score \g42\w pts gives Score in ForegroundColor, 42 in green
                    // and pts in white.
                    if (i != 0 && SplitText[i] != "")
                    {
                        switch (SplitText[i][0])
                        {
                            case 'r':
                                fgColor = Color.RED;
                                break;
                            case 'o':
                                fgColor = Color.ORANGE;
                                break;
                            case 'y':
                                fgColor = Color.YELLOW;
                                break;
                            case 'g':
                                fgColor = Color.GREEN;
                                break;
                            case 'b':
                                fgColor = Color.BLUE;
                                break;
                            case 'c':
                                fgColor = Color.CYAN;
                                break;
                            case 'm':
                                fgColor = Color.MAGENTA;
                                break;
                            case 'w':
                            case '1':
                                fgColor = Color.WHITE;
                                break;
                            case '2':
                                fgColor = Color.GRAY;
                                break;
                            case '0':
                                fgColor = Color.BLACK;
                                break;
                        }
                        SplitText[i] = SplitText[i].Substring(1);
                    }

                    IntPtr surface = SDL_ttf.TTF_RenderText_Blended(Font, SplitText[i], (SDL.SDL_Color)fgColor);

                    Texture text = new Texture();
                    text.CreateTextFromSurface(SplitText[i], surface);
                    // The texture is created from the surface's pixels, so the surface can be
                    // freed right away.
                    SDL.SDL_FreeSurface(surface);

                    Textures.Add(text);
                }
            }
        }

        public override void Dispose()
        {
            if (Textures == null) return; //never created

            for (int i = 0; i < Textures.Count; i++)
            {
                if (Textures[i] != null)
                {
                    Textures[i].Destroy();
                    Textures[i] = null;
                }
            }
            Textures.Clear();
        }
    }
}
