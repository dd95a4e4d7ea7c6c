/*
 * Tracks one tile's animation: a frame list whose first entry is the tile's own index, the current
 * frame, and the time spent on that frame.
 */
using System.Linq;

namespace RalreLin
{
    /// <summary>
    /// Tile is a value type, so each method changes the copy it is called on and returns it;
    /// callers must store the result, as Tileset does with TilesList[i] = ....
    /// </summary>
    internal struct Tile
    {
        #region Member Variables
        private float TileTimer { get; set; }
        internal int TileIndex { get; private set; }
        internal int FrameIndex { get; private set; }
        internal int[] Indexes { get; private set; }

        internal bool IsAnimated => Indexes != null && Indexes.Length > 1;
        internal float AnimationSpeed { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// this() zeroes every property first, so AnimationSpeed starts at 0.
        /// </summary>
        internal Tile(int index) : this()
        {
            TileTimer = 0;
            Indexes = new int[] { index };
            FrameIndex = 0;
            TileIndex = Indexes[0];
        }

        #endregion

        #region Member Methods
        internal Tile GetUpdatedTile()
        {
            if (!IsAnimated) return this;

            // Any time past AnimationSpeed is dropped when the timer resets. With three frames,
            // FrameIndex goes 0, 1, 2 and then back to 0.
            TileTimer += Timer.DeltaTime;
            if (TileTimer >= AnimationSpeed)
            {
                FrameIndex = (FrameIndex + 1) % Indexes.Length;
                TileTimer = 0;
            }

            return this;
        }

        internal Tile SetAnimation(float animationSpeed, params int[] followingIndexes)
        {
            // Resetting first restarts the frame and the timer, so a new animation starts on the
            // tile's own index.
            RemoveAnimation();
            AnimationSpeed = animationSpeed;

            // Null or empty extra frames leave a single-frame, non-animated tile, though the speed
            // is still stored.
            if (followingIndexes == null || followingIndexes.Length == 0) return this;

            Indexes = null;
            // The tile's own index stays the first frame, so SetAnimation(0.2f, 7, 8) on tile 3
            // gives frames 3, 7, 8.
            Indexes = new int[] { TileIndex }.Concat(followingIndexes.ToList()).ToArray();

            return this;
        }

        internal Tile RemoveAnimation()
        {
            Indexes = new int[] { TileIndex };
            FrameIndex = 0;
            TileTimer = 0;

            return this;
        }
        #endregion
    }
}
