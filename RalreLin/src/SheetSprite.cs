/*
 * Animates a sprite from a consecutive run of cells in a TextureSheet instead of from separate
 * textures. Create records the sheet, the first cell and the cell count. Update advances
 * FrameIndex with the same timer and AnimationType rules as AnimatedSprite. Draw asks the sheet
 * for cell StartingFrameIndex + FrameIndex, at the parent's transform when there is a parent.
 * Destroy calls Destroy on the sheet that was passed to Create.
 */
using SDL2;

namespace RalreLin
{
    public class SheetSprite : Sprite
    {
        public TextureSheet SpriteSheet { get; private set; }
        public int StartingFrameIndex { get; private set; }
        /// <summary>
        /// This value comes from the caller and is not checked against the sheet, so the caller
        /// must keep StartingFrameIndex + FrameCount - 1 within the sheet's cells.
        /// </summary>
        public int FrameCount { get; private set; }

        /// <summary>
        /// Counted from StartingFrameIndex: with a start of 8 and 4 frames, indexes 0 to 3 draw
        /// cells 8 to 11.
        /// </summary>
        public int FrameIndex { get; set; } = 0;
        public float FrameSpeed { get; private set; } = 0.5f;
        private float FrameTimer = 0;
        public bool AnimationEnd = false;

        public AnimationType AnimationType { get; set; }
        private int direction = 1;


        /// <summary>
        /// IsHidden and Opacity live on the sheet object, so sprites holding the same TextureSheet
        /// share them. Both need Create to have run first.
        /// </summary>
        public bool IsHidden
        {
            get => SpriteSheet.IsHidden;
            set => SpriteSheet.IsHidden = value;
        }

        public float Opacity
        {
            get => SpriteSheet.Opacity;
            set => SpriteSheet.Opacity = value;
        }



        public SheetSprite(Entity parent = null) : base(parent)
        {

        }

        ~SheetSprite()
        {
            Destroy();
        }

        public void Create(TextureSheet spriteSheet, int startingFrameIndex, int frameCount, float frameSpeed = 0.5f, AnimationType animationType = AnimationType.LOOP)
            => Create(spriteSheet, Vector2.Zero, startingFrameIndex, frameCount, frameSpeed, animationType);
        /// <summary>
        /// Unlike AnimatedSprite.Create, this loads nothing and leaves FrameIndex, FrameTimer and
        /// direction unchanged, so recreating mid-animation resumes from the old index.
        /// </summary>
        public virtual void Create(TextureSheet spriteSheet, Vector2 originPoint, int startingFrameIndex, int frameCount, float frameSpeed = 0.5f, AnimationType animationType = AnimationType.LOOP)
        {
            SpriteSheet = spriteSheet;

            OriginPoint = originPoint;
            StartingFrameIndex = startingFrameIndex;
            FrameCount = frameCount;
            FrameSpeed = frameSpeed;

            this.AnimationType = FrameCount == 1 ? AnimationType.NONE : animationType;
        }

        public override void Update()
        {
            if (IsPaused)
                return;

            if (FrameCount <= 1)
                return;

            // FrameTimer collects Timer.DeltaTime until it reaches FrameSpeed; then one step is
            // taken and the leftover time is discarded when the timer resets to 0.
            FrameTimer += Timer.DeltaTime;
            if (FrameTimer >= FrameSpeed)
            {
                switch (AnimationType)
                {
                    case AnimationType.NONE:
                        break;
                    case AnimationType.LOOP:
                        {
                            if (direction == -1)
                                direction = 1;
                            // With 4 frames LOOP plays 0, 1, 2, 3, 0 and flags AnimationEnd on the
                            // wrap.
                            if (FrameIndex + 1 == FrameCount)
                            {
                                FrameIndex = 0;
                                AnimationEnd = true;
                            }
                            else
                            {
                                FrameIndex += direction;
                                AnimationEnd = false;
                            }

                            break;
                        }
                    case AnimationType.WAVER:
                        {
                            // Turning at each end before moving gives 0, 1, 2, 3, 2, 1, 0, 1 for 4
                            // frames.
                            if (direction == 1 && FrameIndex + 1 == FrameCount)
                            {
                                direction = -1;
                            } else if (direction == -1 && FrameIndex - 1 == -1)
                            {
                                direction = 1;
                            }
                            FrameIndex += direction;

                            break;
                        }
                    case AnimationType.ONCE:
                        {
                            if (direction == -1)
                                direction = 1;
                            // Holds the last frame and raises AnimationEnd; nothing in this case
                            // clears it again.
                            if (FrameIndex + 1 == FrameCount)
                            {
                                if (!AnimationEnd)
                                    AnimationEnd = true;
                            }
                            else
                                FrameIndex += direction;
                            break;
                        }
                }

                FrameTimer = 0;
            }
        }
        public override void Draw()
        {
            Transform parentTransform = Parent == null ? Transform : Parent.Transform;

            SpriteSheet.Draw(StartingFrameIndex + FrameIndex, parentTransform, OriginPoint);
        }
        internal override void DrawDebug()
        {
            Transform parentTransform = Parent == null ? Transform : Parent.Transform;
            SpriteSheet.DrawDebug(parentTransform.Position);
        }

        public override void Destroy() => Dispose();
        public override void Dispose()
        {
            // Destroys the same sheet object that was handed to Create.
            SpriteSheet?.Destroy();
        }
    }
}
