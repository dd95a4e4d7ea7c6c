/*
 * Lays out a single line of text using a FontSheet. Create binds the sheet and the text, and Draw
 * places each character a fixed advance to the right of the block's position. Destroy and Dispose
 * release the bound FontSheet, which affects every other user of that same instance; finalizing a
 * block leaves the sheet to them.
 */
namespace RalreLin
{
    /// <summary>
    /// <para>A block of text drawn with a font sheet.</para>
    /// </summary>
    public class FontSheetTextBlock : IRenderableObject
    {
        #region Private properties
        /// <summary>
        /// <para>The font sheet used to draw the text.</para>
        /// </summary>
        private FontSheet FontSheet { get; set; }
        #endregion

        #region Public properties
        /// <summary>
        /// <para>The text to draw.</para>
        /// </summary>
        public string Text { get; set; } = "";

        /// <summary>
        /// <para>The extra spacing between characters.</para>
        /// </summary>
        public int CharacterSpacing { get; set; } = 0;
        #endregion

        #region Public fields
        /// <summary>
        /// <para>The transform of the text block.</para>
        /// </summary>
        public Transform Transform = default(Transform);
        #endregion

        #region Methods
        /// <summary>
        /// <para>Constructs the text block.</para>
        /// </summary>
        /// <param name="tag">The tag of the text block.</param>
        public FontSheetTextBlock(string tag = "") : base(tag) { }

        /// <summary>
        /// <para>Destructs the text block.</para>
        /// </summary>
        ~FontSheetTextBlock()
        {
            // The font sheet may be shared with other blocks and is finalized on its own, so the
            // block lets go of it here, before the base finalizer calls Destroy.
            FontSheet = null;
        }

        /// <summary>
        /// <para>Creates the text block.</para>
        /// </summary>
        /// <param name="fontSheet">The font sheet.</param>
        /// <param name="text">The text.</param>
        public void Create(FontSheet fontSheet, string text)
        {
            FontSheet = fontSheet;
            Text = text;
        }

        /// <summary>
        /// <para>Draws the text, one character after another.</para>
        /// </summary>
        public override void Draw()
        {
            // Starts from the block's transform so that each glyph keeps the block's scale; only
            // Position is set for each character.
            Transform characterTransform = Transform;
            // Advance is the cell width times the block's X scale, truncated to an integer, plus
            // CharacterSpacing. For example, cell 8, scale 1.5 and spacing 2 give 12 + 2 = 14.
            // FontSheet is null until Create, so Draw must not run before it.
            int advance = CharacterSpacing + (int)(FontSheet.TextureSheet.CellSize.X * Transform.Scale.X);

            for (int i = 0; i < Text.Length; i++)
            {
                // Each position is computed from the block's origin plus advance times the index,
                // not accumulated: with an advance of 14, the fifth character (i = 4) sits 56
                // units to the right. Newlines get no special handling, and an unmapped character
                // leaves a blank gap one advance wide.
                characterTransform.Position = new Vector2(Transform.Position.X + advance * i, Transform.Position.Y);
                FontSheet.Draw(Text[i], characterTransform);
            }
        }

        /// <summary>
        /// <para>Free destructs the text block.</para>
        /// </summary>
        public override void Destroy() => Dispose();

        /// <summary>
        /// <para>Frees the font sheet.</para>
        /// </summary>
        public override void Dispose()
        {
            FontSheet?.Destroy();
        }
        #endregion
    }
}
