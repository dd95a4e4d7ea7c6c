/*
 * Plain enumerations shared across the engine; members without an explicit value take the previous
 * value plus one, starting from 0.
 */
namespace RalreLin
{
    /// <summary>Animation Type Enum</summary>
    public enum AnimationType
    {
        NONE,
        LOOP,
        WAVER,
        ONCE
    }

    /// <summary>Audio Type Enum</summary>
    public enum AudioType
    {
        MUSIC,
        SFX
    }

    /// <summary>Audio Loop Enum</summary>
    public enum AudioLoop
    {
        NO_LOOP = 0,
        FOREVER = -1,
        ONCE = 1
    }

    /// <summary>Audio Pan Enum</summary>
    public enum AudioPan
    {
        LEFT = -1,
        /// <summary>
        /// Follows LEFT = -1, so CENTER is 0 and RIGHT is 1.
        /// </summary>
        CENTER,
        RIGHT
    }

    /// <summary>Button State Enum</summary>
    public enum ButtonState
    {
        /// <summary>
        /// NONE is 0, the default, and is what input queries return for an input with no stored
        /// entry.
        /// </summary>
        NONE,
        PRESSED,
        RELEASED,
        HELD
    }

    /// <summary>Device Type Enum</summary>
    public enum DeviceType
    {
        KEYBOARD,
        MOUSE,
        GAME_CONTROLLER
    }

    /// <summary>Engine State Enum</summary>
    public enum EngineState
    {
        NONE,
        RUNNING,
        RESTART,
        QUIT
    }

    /// <summary>Fade Mode Enum</summary>
    public enum FadeMode
    {
        NONE,
        FADE_IN,
        FADE_OUT
    }

    /// <summary>Force Type Enum</summary>
    public enum ForceType
    {
        IMPULSE,
        VELOCITY
    }

    /// <summary>Game Controller Analog Stick Enum</summary>
    public enum GameControllerAnalogStick
    {
        /// <summary>
        /// The analog stick query reads LEFT unless RIGHT is given.
        /// </summary>
        LEFT,
        RIGHT
    }

    /// <summary>Graph Axis Enum</summary>
    public enum GraphAxis
    {
        X_AXIS,
        Y_AXIS
    }

    /// <summary>Mouse Button Enum</summary>
    public enum MouseButton
    {
        /// <summary>
        /// The values 1 to 5 match SDL's numbering of the left, middle, right, X1 and X2 mouse
        /// buttons; UNKNOWN lies outside that range.
        /// </summary>
        UNKNOWN = -1,
        LEFT = 1,
        MIDDLE = 2,
        RIGHT = 3,
        X1 = 4,
        X2 = 5
    }

    /// <summary>Text Alignment Enum</summary>
    public enum TextAlignment
    {
        LEFT = 0,
        CENTER,
        RIGHT
    }
}
