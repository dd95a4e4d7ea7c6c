/*
 * Gathers debug drawing that only acts while Engine.IsDebugMode is set. Each shape helper swaps a
 * null colour for a fixed default and forwards the call to Renderer. Plus and Cross build their
 * strokes from Line, so the same debug gate applies to them. The text overlay keeps shared static
 * state: UpdateDebugInfo assembles frame, audio and input figures and pushes them into one
 * TextArea, creating it on first use and later only when the text changed. DebugInfo then places
 * that area near the camera's corner and draws whatever text the last update left in it.
 */
using System.Collections.Generic;

namespace RalreLin
{
    /// <summary>
    /// <para>A class to auxiliate the debug draw.</para>
    /// </summary>
    public static class DebugDraw
    {
        #region Private fields
        private static readonly Color DefaultLineColor = Color.RED;
        private static readonly Color DefaultCrossColor = Color.BLUE;
        private static readonly Color DefaultFillColor = new Color(255, 0, 0, 80);
        #endregion

        #region Private properties
        /// <summary>
        /// <para>The current debug information text.</para>
        /// </summary>
        private static string DebugInfoText { get; set; } = "";

        /// <summary>
        /// <para>The debug information text area.</para>
        /// </summary>
        private static TextArea DebugInfoTextArea { get; set; } = new TextArea("");
        #endregion

        #region Methods
        /// <summary>
        /// <para>Destroy the debug draw.</para>
        /// </summary>
        public static void Destroy()
        {
            DebugInfoTextArea.Destroy();
            DebugInfoTextArea = new TextArea("");
        }

        /// <summary>
        /// <para>Draws a debug point.</para>
        /// </summary>
        /// <param name="position">The position of the point.</param>
        /// <param name="color">The color of the point. If null, uses DefaultLineColor.</param>
        public static void Point(Vector2 position, Color color = null)
        {
            // The point, line, rectangle, fill and circle helpers all check the debug flag first,
            // so the colour fallback and the renderer call only happen in debug mode.
            if (Engine.IsDebugMode)
                Renderer.DrawPoint(position, color ?? DefaultLineColor);
        }

        /// <summary>
        /// <para>Draws a debug line.</para>
        /// </summary>
        /// <param name="start">The start of the line.</param>
        /// <param name="end">The end of the line.</param>
        /// <param name="color">The color of the line. If null, uses DefaultLineColor.</param>
        public static void Line(Vector2 start, Vector2 end, Color color = null)
        {
            if (Engine.IsDebugMode)
                Renderer.DrawLine(start, end, color ?? DefaultLineColor);
        }

        /// <summary>
        /// <para>Draws a debug rectangle.</para>
        /// </summary>
        /// <param name="position">The position of the rectangle.</param>
        /// <param name="size">The size of the rectangle.</param>
        /// <param name="color">The color of the rectangle. If null, uses DefaultLineColor.</param>
        public static void Rect(Vector2 position, Vector2 size, Color color = null)
        {
            if (Engine.IsDebugMode)
                Renderer.DrawRect(position, size, color ?? DefaultLineColor);
        }

        /// <summary>
        /// <para>Draws a debug filled rectangle.</para>
        /// </summary>
        /// <param name="position">The position of the rectangle.</param>
        /// <param name="size">The size of the rectangle.</param>
        /// <param name="color">The color of the rectangle. If null, uses DefaultFillColor.</param>
        public static void FillRect(Vector2 position, Vector2 size, Color color = null)
        {
            // Unlike the outline helpers, a null colour here falls back to DefaultFillColor rather
            // than the line default.
            if (Engine.IsDebugMode)
                Renderer.FillRect(position, size, color ?? DefaultFillColor);
        }

        /// <summary>
        /// <para>Draws a debug circle.</para>
        /// </summary>
        /// <param name="position">The position of the circle.</param>
        /// <param name="radius">the radius of the circle.</param>
        /// <param name="color">The color of the circle. If null, uses DefaultLineColor.</param>
        public static void Circle(Vector2 position, float radius, Color color = null)
        {
            if (Engine.IsDebugMode)
                Renderer.DrawCircle(position, radius, color ?? DefaultLineColor);
        }

        /// <summary>
        /// <para>Draws a debug plus signal.</para>
        /// </summary>
        /// <param name="position">The center of the plus signal.</param>
        /// <param name="size">The size of the plus signal.</param>
        /// <param name="color">The color of the plus signal. If null, uses DefaultCrossColor.</param>
        public static void Plus(Vector2 position, Vector2 size, Color color = null)
        {
            // Horizontal stroke spanning size.X centred on position. For example, position
            // (100,50) with size (10,10) runs from (95,50) to (105,50). The colour is resolved
            // here, so Line never substitutes its own red default.
            Line(
                new Vector2(position.X - size.X / 2, position.Y),
                new Vector2(position.X + size.X / 2, position.Y),
                color ?? DefaultCrossColor
            );
            // Vertical stroke spanning size.Y; with the same numbers it runs from (100,45) to
            // (100,55).
            Line(
                new Vector2(position.X, position.Y - size.Y / 2),
                new Vector2(position.X, position.Y + size.Y / 2),
                color ?? DefaultCrossColor
            );
        }

        /// <summary>
        /// <para>Draws a debug cross.</para>
        /// </summary>
        /// <param name="position">The center of the cross.</param>
        /// <param name="size">The size of the cross.</param>
        /// <param name="color">The color of the cross. If null, uses DefaultCrossColor.</param>
        public static void Cross(Vector2 position, Vector2 size, Color color = null)
        {
            // First diagonal, from (left, Y plus half the height) to (right, Y minus half the
            // height); with the same numbers that is (95,55) to (105,45).
            Line(
                new Vector2(position.X - size.X / 2, position.Y + size.Y / 2),
                new Vector2(position.X + size.X / 2, position.Y - size.Y / 2),
                color ?? DefaultCrossColor
            );
            // Second diagonal, from (95,45) to (105,55) with those numbers, so the two strokes
            // cross exactly at position.
            Line(
                new Vector2(position.X - size.X / 2, position.Y - size.Y / 2),
                new Vector2(position.X + size.X / 2, position.Y + size.Y / 2),
                color ?? DefaultCrossColor
            );
        }

        /// <summary>
        /// <para>Initiates and draws the debug information.</para>
        /// </summary>
        public static void DebugInfo()
        {
            if (Engine.IsDebugMode)
            {
                // The transform is rebuilt on every call because Camera.Offset can change between
                // frames. Placing the text at 10 minus the offset ties it to the camera rather
                // than the world; for example, an offset of (200,0) gives x = -190.
                DebugInfoTextArea.Transform = new Transform(new Vector2(10 - Camera.Offset.X, 10 - Camera.Offset.Y));
                DebugInfoTextArea.Draw();
            }
                
        }

        /// <summary>
        /// <para>Updates the debug.</para>
        /// </summary>
        public static void UpdateDebugInfo()
        {
            if (Engine.IsDebugMode)
            {
                // A null Text marks an area that has not yet been created with its font. From then
                // on only SetText is used, so the font is chosen exactly once.
                if (DebugInfoTextArea.Text == null)
                {
                    DebugInfoText = FramesInfo() + "\n" + AudioInfo() + "\n" + InputInfo();
                    DebugInfoTextArea.Create(DebugInfoText, "consola.ttf", 14);
                }
                else
                {
                    // All three info strings are rebuilt just for this comparison. SetText runs
                    // only when the combined text differs, so an unchanged overlay is not reset
                    // every frame.
                    if (DebugInfoText != FramesInfo() + "\n" + AudioInfo() + "\n" + InputInfo())
                    {
                        DebugInfoText = FramesInfo() + "\n" + AudioInfo() + "\n" + InputInfo();
                        DebugInfoTextArea.SetText(DebugInfoText);
                    }
                }

            }
        }

        /// <summary>
        /// <para>Retrieves the frames information.</para>
        /// </summary>
        /// <returns>The frames information.</returns>
        private static string FramesInfo()
        {
            // Truncates FPS to two decimals: 59.876 becomes (int)5987.6 = 5987, then 59.87. It is
            // shown beside the target rate, with delta time on the next line.
            return "FPS:\t" + (int)(Timer.FPS * 100) / 100.0 + " / " + Timer.TargetFPS + "\nDT: \t" + Timer.DeltaTime;
        }

        /// <summary>
        /// <para>Retrieves the audio information.</para>
        /// </summary>
        /// <returns>The audio information.</returns>
        private static string AudioInfo()
        {
            string audioInfo = "AUDIO:\n";

            // Each Audio's ToString output is appended as it is, with no separator added, so any
            // line breaks between entries must come from that ToString.
            foreach (KeyValuePair<string, Audio> audio in AudioManager.Audios)
            {
                audioInfo += audio.Value.ToString();
            }

            return audioInfo;
        }

        /// <summary>
        /// <para>Retrieves the input information.</para>
        /// </summary>
        /// <returns>The input information.</returns>
        private static string InputInfo()
        {
            // The controller line appears only when the count is non-zero; the buttons currently
            // held down always follow it.
            return "INPUT:\n" + 
                (GameControllerManager.GameControllerCount != 0 ? "Controller Count: " + GameControllerManager.GameControllerCount + "\n" : "") +
                InputManager.DownButtonsToString();

        }
        #endregion
    }
}
