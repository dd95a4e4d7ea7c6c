/*
 * Cuts a loaded texture into a grid of equally sized tiles and draws one of them at a time with
 * SDL. Create loads the texture, stores the grid layout and builds one Tile per index, and it must
 * run before Draw or the animation methods. Draw swaps an animated tile for its current frame,
 * finds the source rectangle from margin, tile size and spacing, and copies it to the screen at
 * the transform's position offset by the camera. Frames advance only through UpdateAnimatedTiles,
 * so repeated draws within a frame show the same frame.
 */
using SDL2;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalreLin
{
    public class Tileset : Object
    {
        #region Member Variables

        public const float DEFAULT_TILE_ANIMATION_SPEED = 0.2f;

        public Texture Texture { get; private set; } = null;

        public Vector2 Margin { get; set; } = Vector2.Zero;
        public Vector2 Spacing { get; set; } = Vector2.Zero;
        public Vector2 TileSize { get; set; } = Vector2.Zero;
        public int TilesPerRow { get; set; } = 0;
        public int NumberOfTiles { get; private set; } = 0;

        private List<Tile> TilesList { get; set; } = null;
        #endregion

        #region Constructor/Destructor
        public Tileset(string tag = "") : base(tag) { }
        ~Tileset()
        {
            Destroy();
        }
        #endregion

        #region Member Methods
        public void Create(string textureName, Vector2 tilesetMargin, Vector2 tileSpacing, Vector2 tileSize, int numberOfTilesPerRow, int numberOfTiles)
        {
            Create(textureName, tilesetMargin, tileSpacing, (int)tileSize.X, (int)tileSize.Y, numberOfTilesPerRow, numberOfTiles);
        }

        public void Create(string textureName, Vector2 tilesetMargin, Vector2 tileSpacing, int tileWidth, int tileHeight, int numberOfTilesPerRow, int numberOfTiles)
        {
            // Any earlier texture is destroyed before a new one loads, so calling Create again
            // replaces the tileset.
            if (Texture != null) Texture.Destroy();

            Texture = new Texture();
            Texture.Create(textureName);

            Margin = tilesetMargin;
            Spacing = tileSpacing;
            TileSize = new Vector2(tileWidth, tileHeight);
            TilesPerRow = numberOfTilesPerRow;
            NumberOfTiles = numberOfTiles;

            if (TilesList != null) TilesList.Clear();
            // Tiles start over as one non-animated Tile per index, so animations set earlier are
            // lost.
            TilesList = new List<Tile>();
            for (int i = 0; i < NumberOfTiles; i++)
                TilesList.Add(new Tile(i));
        }

        public void Create(string textureName, Color colorKey, Vector2 tilesetMargin, Vector2 tileSpacing, Vector2 tileSize, int numberOfTilesPerRow, int numberOfTiles)
        {
            Create(textureName, colorKey, tilesetMargin, tileSpacing, (int)tileSize.X, (int)tileSize.Y, numberOfTilesPerRow, numberOfTiles);
        }

        public void Create(string textureName, Color colorKey, Vector2 tilesetMargin, Vector2 tileSpacing, int tileWidth, int tileHeight, int numberOfTilesPerRow, int numberOfTiles)
        {
            if (Texture != null) Texture.Destroy();

            Texture = new Texture();
            // This overload differs from the other only by passing colorKey on to Texture.Create.
            Texture.Create(textureName, colorKey);

            Margin = tilesetMargin;
            Spacing = tileSpacing;
            TileSize = new Vector2(tileWidth, tileHeight);
            TilesPerRow = numberOfTilesPerRow;
            NumberOfTiles = numberOfTiles;

            if (TilesList != null) TilesList.Clear();
            TilesList = new List<Tile>();
            for (int i = 0; i < NumberOfTiles; i++)
                TilesList.Add(new Tile(i));
        }

        public void Draw(int index, Transform transform)
        {
            Draw(index, transform, Vector2.Zero);
        }

        public void Draw(int index, Transform transform, Vector2 originPoint)
        {
            #region Error Checking/Preliminaries
            // An index at or past NumberOfTiles throws rather than drawing nothing.
            if (index >= NumberOfTiles) throw new Exception($"The tileset '{Texture.TextureName}' has a maximum of {NumberOfTiles} tiles. Tile index {index} is out of range.");

            // Nothing is drawn when the texture is not loaded, is hidden or is fully transparent.
            if (Texture.SDLTexture == IntPtr.Zero || Texture.IsHidden || Texture.Opacity == 0) return;
            #endregion

            // If the tile is animated, change the tile index
            if (TilesList[index].IsAnimated)
                index = TilesList[index].Indexes[TilesList[index].FrameIndex];

            // The destination is the tile scaled by the transform and shifted back by
            // scaledTileSize * originPoint, so the Vector2.Zero origin of the shorter overload
            // keeps the position as the top-left corner.
            Vector2 scaledTileSize = TileSize * transform.Scale;
            Vector2 drawPosition = transform.Position + Camera.Offset - scaledTileSize * originPoint;
            SDL.SDL_Rect dstRect = new SDL.SDL_Rect
            {
                x = (int)drawPosition.X,
                y = (int)drawPosition.Y,
                w = (int)scaledTileSize.X,
                h = (int)scaledTileSize.Y
            };

            // Get the correct rectangle for drawing
            // Get the offset for the x & y coordinates
            int column = index % TilesPerRow;
            int row = index / TilesPerRow;

            // Each step right or down adds one tile size plus one spacing after the margin.
            // Example: TilesPerRow 4 and index 5 give column 1, row 1; with Margin (2,2), TileSize
            // (16,16) and Spacing (1,1) the source corner is (19,19).
            Vector2 xyOffset = new Vector2(Margin.X + column * TileSize.X + column * Spacing.X, Margin.Y + row * TileSize.Y + row * Spacing.Y);

            SDL.SDL_Rect srcRect = new SDL.SDL_Rect
            {
                x = (int)xyOffset.X,
                y = (int)xyOffset.Y,
                w = (int)TileSize.X,
                h = (int)TileSize.Y
            };

            // Draw tile from combined texture on tilesheet
            SDL.SDL_RenderCopyEx(Renderer.SDLRenderer, Texture.SDLTexture, ref srcRect, ref dstRect, transform.Rotation, IntPtr.Zero, SDL.SDL_RendererFlip.SDL_FLIP_NONE);
        }

        /// <summary>
        /// This method is designed to be called once per frame at the end of every tileset's update. This will allow the animated tiles to be updated only once per frame even if there was multiple calls to Draw().
        /// </summary>
        internal void UpdateAnimatedTiles()
        {
            // The List indexer returns copies of the Tile structs, so each updated tile is written
            // back to its slot.
            for (int i = 0; i < TilesList.Count; i++)
            {
                if (TilesList[i].IsAnimated)
                    TilesList[i] = TilesList[i].GetUpdatedTile();
            }
        }

        public void SetTileAnimation(int tileIndex, float animationSpeed, params int[] additionalTileIndexes)
        {
            // Every frame index is checked before the tile changes, so a bad index leaves the old
            // animation in place.
            if (tileIndex >= NumberOfTiles) throw new Exception($"The tileset '{Texture.TextureName}' has a maximum of {NumberOfTiles} tiles. Tile index {tileIndex} is out of range.");
            foreach (var index in additionalTileIndexes)
                if (index >= NumberOfTiles) throw new Exception($"The tileset '{Texture.TextureName}' has a maximum of {NumberOfTiles} tiles. Tile index {index} is out of range.");

            TilesList[tileIndex] = TilesList[tileIndex].SetAnimation(animationSpeed, additionalTileIndexes);
        }

        public void RemoveAnimation(int tileIndex)
        {
            if (tileIndex >= NumberOfTiles) throw new Exception($"The tileset '{Texture.TextureName}' has a maximum of {NumberOfTiles} tiles. Tile index {tileIndex} is out of range.");

            // The result is written back because Tile is a struct.
            TilesList[tileIndex] = TilesList[tileIndex].RemoveAnimation();
        }
        #endregion

        #region Overrides
        public override void Destroy() => Dispose();

        /// <summary>
        /// Only the texture is released; the tile list is left as it is.
        /// </summary>
        public override void Dispose()
        {
            Texture?.Destroy();
        }
        #endregion
    }
}
