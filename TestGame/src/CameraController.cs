/*
 * Binds the four arrow keys to named camera actions and, on each Update, shifts Camera.Position by
 * the speed times the frame's delta time for every held action. Create must run before Update so
 * the actions exist. Destroy removes the same four action names.
 */
using RalreLin;

namespace TestGame
{
    class CameraController : ICameraController
    {
        public int CameraSpeed = 100;

        public override void Create()
        {
            // The parameterless override uses the overload with a default speed of 100.
            Create(100);
        }

        public void Create(int speed)
        {
            CameraSpeed = speed;

            InputManager.AddAction("camera_up", SDL2.SDL.SDL_Keycode.SDLK_UP);
            InputManager.AddAction("camera_down", SDL2.SDL.SDL_Keycode.SDLK_DOWN);
            InputManager.AddAction("camera_left", SDL2.SDL.SDL_Keycode.SDLK_LEFT);
            InputManager.AddAction("camera_right", SDL2.SDL.SDL_Keycode.SDLK_RIGHT);
        }

        public override void Update()
        {
            // Up subtracts from Y and down adds to it, so holding both keys cancels out. Example:
            // at speed 200 and DeltaTime 0.016, the camera moves 3.2 units per frame.
            if (InputManager.ActionButtonIsHeld("camera_up")) Camera.Position -= Vector2.UnitY * Timer.DeltaTime * CameraSpeed;
            if (InputManager.ActionButtonIsHeld("camera_down")) Camera.Position += Vector2.UnitY * Timer.DeltaTime * CameraSpeed;
            if (InputManager.ActionButtonIsHeld("camera_left")) Camera.Position -= Vector2.UnitX * Timer.DeltaTime * CameraSpeed;
            if (InputManager.ActionButtonIsHeld("camera_right")) Camera.Position += Vector2.UnitX * Timer.DeltaTime * CameraSpeed;
        }

        public override void Destroy()
        {
            InputManager.RemoveAction("camera_up");
            InputManager.RemoveAction("camera_down");
            InputManager.RemoveAction("camera_left");
            InputManager.RemoveAction("camera_right");
        }
    }
}
