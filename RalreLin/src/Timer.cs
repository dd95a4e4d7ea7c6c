/*
 * Caps the game loop at a target rate by polling SDL ticks. Update returns true only once enough
 * milliseconds have passed since the last accepted frame, and only then refreshes DeltaTime, FPS
 * and FrameCount. DeltaTime is scaled by TimeScale and is zero while paused; the renderer's fades
 * read it.
 */
using System;
using static SDL2.SDL;

namespace RalreLin
{
    public static class Timer
    {
        /// <summary>Frame rate the game loop is capped at.</summary>
        public static float TargetFPS { get; set; } = 30;

        /// <summary>This is the <b>actual</b> FPS (frames per second) your game runs at.</summary>
        public static float FPS { get; private set; }

        public static uint FrameCount { get; private set; } = 0;

        /// <summary>Time in seconds between each game loop frame</summary>
        public static float DeltaTime { get; private set; } = 0;

        /// <summary>Target time in seconds in between each game loop frame</summary>
        public static float TargetDeltaTime { get; private set; } = 0;

        private static float timeScale = 1;
        /// <summary>(0.1 - 3) Multiplier for how time passes in the game.</summary>
        public static float TimeScale
        {
            get => timeScale;
            // Assignments go through MathFunctions.Clamp with bounds 0.1 and 3; pausing uses
            // IsPaused rather than a zero scale.
            set => timeScale = MathFunctions.Clamp(0.1f, value, 3);
        }

        /// <summary>Determines if game loop is paused</summary>
        public static bool IsPaused { get; set; } = false;

        // Stores SDL tick data so that the delta time can be calculated.
        private static uint StartTicks { get; set; }
        private static uint PrevTicks { get; set; }
        private static uint Ticks { get; set; }

        // Initialize the ticks, FPS, etc.
        public static void Initialize()
        {
            FPS = TargetFPS;
            FrameCount = 0;
            DeltaTime = 0;
            // Computed only here, so changing TargetFPS later has no effect until Initialize runs
            // again; a TargetFPS of 30 gives about 0.0333 s.
            TargetDeltaTime = 1 / TargetFPS;
            TimeScale = 1;
            IsPaused = false;

            StartTicks = SDL_GetTicks();
            PrevTicks = SDL_GetTicks();
        }

        // Update the timer and calculate the delta time.
        //
        // Returns whether the timer has hit the target frame rate.
        public static bool Update()
        {
            Ticks = SDL_GetTicks();

            // Update the target framerate.
            if (((float)(Ticks - StartTicks) / 1000) >= TargetDeltaTime)
            {
                // The previous frame start is kept so the elapsed time covers the whole gap,
                // including any loops that returned false.
                PrevTicks = StartTicks;
                StartTicks = Ticks;

                uint deltaTicks = StartTicks - PrevTicks;
                // Milliseconds become seconds, capped at 1 s after a long stall, then scaled; 40
                // ticks at a scale of 2 give 0.08.
                DeltaTime = Math.Min((IsPaused ? 0 : (float)deltaTicks / 1000), 1f) * TimeScale;
                // Multiplying back by TimeScale cancels the scaling, so 0.08 at a scale of 2
                // reports 25, matching 40 ms. While paused, DeltaTime is 0 and float division
                // yields infinity.
                FPS = (1 / DeltaTime) * TimeScale;
                FrameCount++;

                return true;
            }
            // Too early. The engine will "speed through" this loop until the game loop
            // timing is correct.
            return false;
        }

        // Shutdown the timing code.
        public static void Shutdown()
        {
            FPS = TargetFPS;
            FrameCount = 0;
            DeltaTime = 0;
            TimeScale = 1;
            IsPaused = false;
        }
    }
}
