/*
 * Draws text from a bitmap font by mapping characters to cells of a sprite sheet. The position of
 * a character in CharacterMap is the frame index handed to the TextureSheet, so the map must list
 * glyphs in the same order as the sheet's cells. Both properties stay null until one of the Create
 * overloads runs, so Create must come before Draw. The shorter overloads all forward to a full
 * one, with zero spacing and margin. Destroy releases the texture sheet and is also reached from
 * the finalizer. Linq supplies the Contains check over the map's characters.
 */
using System.Linq;

namespace RalreLin
{
    /// <summary>
    /// <para>A font sheet. Allows sprite rendered fonts.</para>
    /// </summary>
    public class FontSheet
    {
        #region Public properties
        /// <summary>
        /// <para>The texture sheet.</para>
        /// </summary>
        public TextureSheet TextureSheet { get; private set; }

        /// <summary>
        /// <para>The character map.</para>
        /// </summary>
        public string CharacterMap { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// <para>Constructs a font sheet.</para>
        /// </summary>
        public FontSheet() { }

        /// <summary>
        /// <para>Destructs a font sheet.</para>
        /// </summary>
        ~FontSheet()
        {
            // Destroy tolerates a sheet that was never created, so finalizing an unused FontSheet
            // does nothing.
            Destroy();
        }

        /// <summary>
        /// <para>Creates the texture sheet.</para>
        /// </summary>
        /// <param name="textureName">The texture name.</param> 
        /// <param name="characterMap">The character map.</param> 
        /// <param name="cellSize">The cell size.</param> 
        /// <param name="columnCount">The column count.</param>
        public void Create(string textureName, string characterMap, Vector2 cellSize, int columnCount) =>
            Create(textureName, characterMap, cellSize, columnCount, Vector2.Zero, Vector2.Zero);

        /// <summary>
        /// <para>Creates the texture sheet.</para>
        /// </summary>
        /// <param name="textureName">The texture name.</param> 
        /// <param name="characterMap">The character map.</param> 
        /// <param name="cellSize">The cell size.</param> 
        /// <param name="columnCount">The column count.</param> 
        /// <param name="spacing">The spacing between frames.</param>
        public void Create(string textureName, string characterMap, Vector2 cellSize, int columnCount, Vector2 spacing) =>
            Create(textureName, characterMap, cellSize, columnCount, spacing, Vector2.Zero);

        /// <summary>
        /// <para>Creates the texture sheet.</para>
        /// </summary>
        /// <param name="textureName">The texture name.</param> 
        /// <param name="characterMap">The character map.</param> 
        /// <param name="cellSize">The cell size.</param> 
        /// <param name="columnCount">The column count.</param>
        /// <param name="spacing">The spacing between frames.</param>
        /// <param name="margin">The margin before the first frame.</param>
        public void Create(string textureName, string characterMap, Vector2 cellSize, int columnCount, Vector2 spacing, Vector2 margin)
        {
            CharacterMap = characterMap;
            // Each Create builds a new TextureSheet and replaces the map, so calling it again
            // rebinds this font to the new texture and glyph order.
            TextureSheet = new TextureSheet();
            // Cell size, column count, spacing and margin pass through unchanged, so the sheet
            // alone decides how an index becomes a cell position.
            TextureSheet.Create(textureName, cellSize, columnCount, spacing, margin);
        }

        /// <summary>
        /// <para>Creates the texture sheet.</para>
        /// </summary>
        /// <param name="textureName">The texture name.</param> 
        /// <param name="colorKey">The color key. Color that is gonna be transparent.</param> 
        /// <param name="characterMap">The character map.</param> 
        /// <param name="cellSize">The cell size.</param> 
        /// <param name="columnCount">The column count.</param>
        public void Create(string textureName, Color colorKey, string characterMap, Vector2 cellSize, int columnCount) =>
            Create(textureName, colorKey, characterMap, cellSize, columnCount, Vector2.Zero, Vector2.Zero);

        /// <summary>
        /// <para>Creates the texture sheet.</para>
        /// </summary>
        /// <param name="textureName">The texture name.</param> 
        /// <param name="colorKey">The color key. Color that is gonna be transparent.</param> 
        /// <param name="characterMap">The character map.</param> 
        /// <param name="cellSize">The cell size.</param> 
        /// <param name="columnCount">The column count.</param> 
        /// <param name="spacing">The spacing between frames.</param>
        public void Create(string textureName, Color colorKey, string characterMap, Vector2 cellSize, int columnCount, Vector2 spacing) =>
            Create(textureName, colorKey, characterMap, cellSize, columnCount, spacing, Vector2.Zero);

        /// <summary>
        /// <para>Creates the texture sheet.</para>
        /// </summary>
        /// <param name="textureName">The texture name.</param> 
        /// <param name="colorKey">The color key. Color that is gonna be transparent.</param> 
        /// <param name="characterMap">The character map.</param> 
        /// <param name="cellSize">The cell size.</param> 
        /// <param name="columnCount">The column count.</param>
        /// <param name="spacing">The spacing between frames.</param>
        /// <param name="margin">The margin before the first frame.</param>
        public void Create(string textureName, Color colorKey, string characterMap, Vector2 cellSize, int columnCount, Vector2 spacing, Vector2 margin)
        {
            // Same as the overload without a colour key, except the sheet is created with colorKey
            // as its transparent colour.
            CharacterMap = characterMap;
            TextureSheet = new TextureSheet();
            TextureSheet.Create(textureName, colorKey, cellSize, columnCount, spacing, margin);
        }

        /// <summary>
        /// <para>Draws a character frame.</para>
        /// </summary>
        /// <param name="character">The frame ID.</param>
        /// <param name="transform">The transform of the character.</param>
        public void Draw(char character, Transform transform) => Draw(character, transform, Vector2.Zero);

        /// <summary>
        /// <para>Draws a character frame.</para>
        /// </summary>
        /// <param name="character">The frame ID.</param>
        /// <param name="transform">The transform of the texture.</param>
        /// <param name="originPoint">The origin point offset.</param> 
        public void Draw(char character, Transform transform, Vector2 originPoint)
        {
            // Characters missing from the map draw nothing, with no error. With a map of "ABC",
            // 'C' draws frame 2. If a character appears twice, IndexOf returns the first position,
            // so the later cell is never used. CharacterMap is null before Create, so calling this
            // earlier fails.
            if (CharacterMap.Contains(character))
                TextureSheet.Draw(CharacterMap.IndexOf(character), transform, originPoint);
        }

        /// <summary>
        /// <para>Frees destroys the texture.</para>
        /// </summary>
        public void Destroy()
        {
            // Null-conditional, so calling Destroy before any Create, or from the finalizer, does
            // nothing.
            TextureSheet?.Destroy();
        }
        #endregion
    }
}
