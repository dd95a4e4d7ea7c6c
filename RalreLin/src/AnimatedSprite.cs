/*
 * Animates a sprite by owning one loaded Texture per frame and stepping an index through them as
 * frame time builds up. Create loads every frame from file names, optionally with a color key, and
 * resets the index. Update advances FrameIndex by the chosen AnimationType each time FrameTimer
 * reaches FrameSpeed. Draw renders only the current frame, at the parent's transform when there is
 * a parent. Destroy, Dispose and the finalizer all go through ClearFrames, which destroys the
 * frame textures and drops the list.
 */
using SDL2;
using System.Collections.Generic;
using System.Linq;

namespace RalreLin
{
    public class AnimatedSprite : Sprite
    {
        public List<Texture> Frames { get; private set; }
        public int FrameCount => Frames.Count();
        /// <summary>
        /// Indexes Frames directly, so FrameIndex must lie between 0 and FrameCount - 1; Update
        /// keeps it in that range as long as it starts there.
        /// </summary>
        public Texture CurrentFrame => Frames[FrameIndex];

        public int FrameIndex { get; set; } = 0;
        public float FrameSpeed { get; private set; } = 0.5f;
        /// <summary>
        /// Collects Timer.DeltaTime and is reset to 0 when a step happens, rather than reduced by
        /// FrameSpeed, so any time past the threshold is dropped.
        /// </summary>
        private float FrameTimer = 0;
        /// <summary>
        /// LOOP sets this on the step that wraps to 0 and clears it on the next step; ONCE sets it
        /// on reaching the last frame and leaves it set.
        /// </summary>
        public bool AnimationEnd = false;

        public AnimationType AnimationType { get; set; }
        /// <summary>
        /// Either +1 or -1. Only WAVER turns it to -1, and LOOP and ONCE force it back to +1, so
        /// switching type mid-animation still moves forward.
        /// </summary>
        private int direction = 1;


        public bool IsHidden
        {
            get
            {
                // Reading frame 0 is enough because the setter writes the same value to every
                // frame.
                if (Frames != null && Frames.Count() != 0)
                    return Frames[0].IsHidden;
                return false;
            }
            set
            {
                if (Frames != null && Frames.Count() != 0)
                    Frames.ForEach(f => f.IsHidden = value);
            }
        }

        public float Opacity
        {
            get
            {
                if (Frames != null && Frames.Count() != 0)
                    return Frames[0].Opacity;
                // With no frames there is nothing to fade, so the fully opaque value 255 is
                // reported.
                return 255;
            }
            set
            {
                if (Frames != null && Frames.Count() != 0)
                    Frames.ForEach(f => f.Opacity = value);
            }
        }



        public AnimatedSprite(Entity parent = null) : base(parent)
        {

        }

        ~AnimatedSprite()
        {
            Destroy();
        }

        public void Create(string[] frameTextureNames, float frameSpeed = 0.5f, AnimationType animationType = AnimationType.LOOP, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
            => Create(frameTextureNames, Vector2.Zero, frameSpeed, animationType, flip);
        /// <summary>
        /// If a texture fails to load and throws, Frames keeps only the frames loaded before it.
        /// Only FrameIndex is reset here; FrameTimer, direction and AnimationEnd keep their old
        /// values.
        /// </summary>
        public virtual void Create(string[] frameTextureNames, Vector2 originPoint, float frameSpeed = 0.5f, AnimationType animationType = AnimationType.LOOP, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
        {
            ClearFrames();

            Frames = new List<Texture>();

            foreach (string textureName in frameTextureNames)
            {
                Texture frame = new Texture();
                frame.Create(textureName, flip);
                Frames.Add(frame);
            }
            FrameIndex = 0;

            OriginPoint = originPoint;
            FrameSpeed = frameSpeed;

            // A single frame cannot animate, so its type becomes NONE. With an empty array the
            // requested type is kept, and both Update and Draw skip the sprite.
            this.AnimationType = FrameCount == 1 ? AnimationType.NONE : animationType;
        }

        public void Create(string[] frameTextureNames, Color colorKey, float frameSpeed = 0.5f, AnimationType animationType = AnimationType.LOOP, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
            => Create(frameTextureNames, colorKey, Vector2.Zero, frameSpeed, animationType, flip);
        public virtual void Create(string[] frameTextureNames, Color colorKey, Vector2 originPoint, float frameSpeed = 0.5f, AnimationType animationType = AnimationType.LOOP, SDL.SDL_RendererFlip flip = SDL.SDL_RendererFlip.SDL_FLIP_NONE)
        {
            ClearFrames();

            Frames = new List<Texture>();

            foreach (string textureName in frameTextureNames)
            {
                Texture frame = new Texture();
                frame.Create(textureName, colorKey, flip);
                Frames.Add(frame);
            }
            FrameIndex = 0;

            OriginPoint = originPoint;
            FrameSpeed = frameSpeed;

            this.AnimationType = FrameCount == 1 ? AnimationType.NONE : animationType;
        }

        public override void Update()
        {
            if (IsPaused)
                return;

            if (FrameCount <= 1)
                return;

            // Example: with FrameSpeed 0.5 and steps of 0.2, the timer reaches 0.6 on the third
            // update, which advances one frame and discards the extra 0.1.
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
                            // With 3 frames LOOP plays 0, 1, 2, 0, setting AnimationEnd on the
                            // move from 2 to 0.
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
                            // Turns at either end before moving, so 3 frames play 0, 1, 2, 1, 0,
                            // 1, 2; AnimationEnd is never changed here.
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
            // A parent's Transform replaces the sprite's own field entirely; the two are not
            // combined.
            Transform parentTransform = Parent == null ? Transform : Parent.Transform;

            if (Frames != null && FrameCount != 0)
                CurrentFrame.Draw(parentTransform, OriginPoint);
        }
        internal override void DrawDebug()
        {
            Transform parentTransform = Parent == null ? Transform : Parent.Transform;
            DebugDraw.Plus(parentTransform.Position, Vector2.One * 10, Color.BLUE);
        }

        public override void Destroy() => Dispose();
        public override void Dispose()
        {
            ClearFrames();
        }

        private void ClearFrames()
        {
            if (Frames != null)
            {
                if (Frames.Count() != 0)
                {
                    Frames.ForEach(f => f.Destroy());
                    Frames.Clear();
                }
                Frames = null;
            }
        }
    }
}
