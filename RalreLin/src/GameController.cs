/*
 * Tracks one SDL game controller by device index and instance ID; OnConnect opens it, and
 * OnDisconnect closes it and clears the handle.
 */
using SDL2;
using System;

namespace RalreLin
{
    //Struct to contain data about a GameController
    public struct GameController
    {
        public IntPtr Controller;
        public int Index;
        public int InstanceID;

        public void OnConnect(int index)
        {
            Index = index;
            Controller = SDL.SDL_GameControllerOpen(Index);
            InstanceID = SDL.SDL_JoystickGetDeviceInstanceID(Index);
        }

        public GameController OnDisconnect()
        {
            if (Controller != IntPtr.Zero)
            {
                SDL.SDL_GameControllerClose(Controller);
                Controller = IntPtr.Zero;
            }
            // Because this is a struct, it returns a copy holding the cleared handle so the caller
            // can store it back.
            return this;
        }
    }
}
