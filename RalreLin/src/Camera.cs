/*
 * Static camera: Offset is the shift that places Position at the window center.
 */
namespace RalreLin
{
    public static class Camera
    {
        public static Vector2 Position { get; set; } = Engine.WindowSize / 2f;
        public static Vector2 Offset => -Position + (Engine.WindowSize / 2f);
    }
}
