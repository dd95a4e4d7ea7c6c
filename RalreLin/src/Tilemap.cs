/*
 * Grid of tile indices drawn from a Tileset. Create validates the grid and records its dimensions.
 * Draw places each tile at the margin plus its grid position times the tile size. Update advances
 * the tileset's animated tiles. Disposing the tilemap destroys its tileset.
 */
using System;

namespace RalreLin
{
    public class Tilemap : IRenderableObject
    {
        public Tileset Tileset { get; private set; }
        public Vector2 TilemapSize { get; private set; }

        public Vector2 Margin { get; set; }
        public int[,] TileIndexMap { internal get; set; }

        public Tilemap(string tag = "") : base(tag) { }
        ~Tilemap() => Destroy();

        public void Create(Tileset tileset, int[,] tileIndexMap, Vector2 margin)
        {
            // Null input, or input whose first dimension is zero, throws.
            if (tileIndexMap == null || tileIndexMap.GetLength(0) == 0)
                throw new Exception("tileIndexMap cannot be empty");

            Tileset = tileset;
            TileIndexMap = tileIndexMap;
            // X is the length of the first array dimension and Y the length of the second.
            TilemapSize = new Vector2(TileIndexMap.GetLength(0), TileIndexMap.GetLength(1));
            Margin = margin;
        }

        public override void Draw()
        {
            int index;
            for (int y = 0; y < TilemapSize.Y; y++)
            {
                for (int x = 0; x < TilemapSize.X; x++)
                {
                    index = TileIndexMap[x, y];
                    // The second index sets the horizontal position and the first sets the
                    // vertical one, so TileIndexMap[2,0] with a 16x16 tile size and zero margin
                    // draws at (0,32).
                    int xOffset = (int)(Margin.X + y * Tileset.TileSize.X);
                    int yOffset = (int)(Margin.Y + x * Tileset.TileSize.Y);
                    Tileset.Draw(index, new Transform(new Vector2(xOffset, yOffset)));
                }
            }
        }

        public override void Update() => Tileset.UpdateAnimatedTiles();

        public override void Destroy() => Dispose();
        /// <summary>
        /// Destroys the tileset it was given, so that tileset cannot be reused after this tilemap
        /// is disposed.
        /// </summary>
        public override void Dispose() => Tileset?.Destroy();
    }
}
