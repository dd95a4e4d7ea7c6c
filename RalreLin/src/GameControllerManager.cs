/*
 * Keeps every connected game controller in a dictionary keyed by its InstanceID, along with a
 * running count. Connect and disconnect calls change both, while rumble requests find a controller
 * by its Index instead. Initialize must run before any connect call, since the dictionary is null
 * until then.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalreLin
{
    public static class GameControllerManager
    {
        public const int AXIS_DEAD_ZONE = 8000;
        
        internal static Dictionary<int, GameController> GameControllers { get; set; }

        public static int GameControllerCount { get; private set; } = 0;
        
        public static void Initialize()
        {
            GameControllers = new Dictionary<int, GameController>();
        }

        public static void Shutdown() { }

        internal static void OnControllerConnected(int index)
        {
            GameControllerCount++;
            GameController gameController = new GameController();
            gameController.OnConnect(index);
            // Dictionary.Add throws if a controller with the same InstanceID is already stored.
            GameControllers.Add(gameController.InstanceID, gameController);
        }

        internal static void OnControllerDisconnected(int instanceID)
        {
            GameControllerCount--;
            if(GameControllers.ContainsKey(instanceID))
            {
                GameControllers[instanceID] = GameControllers[instanceID].OnDisconnect();
                GameControllers.Remove(instanceID);
            }
        }

        /** Sends a rumble event to the game controller.
        * Each motor can be shutdown by setting its value to 0.
        * Duration is in milliseconds.
        */
        public static void GameControllerRumble(int index, ushort low_frequency_rumble, ushort high_frequency_rumble, uint duration_ms = 0) 
        {
            // Index and the dictionary key differ, so a rumble request scans every entry. Single
            // throws if two controllers report the same Index, and nothing is sent when none does.
            if (GameControllers.Any(c => c.Value.Index == index))
            {
                var controller = GameControllers.Single(c => c.Value.Index == index).Value.Controller;
                SDL2.SDL.SDL_GameControllerRumble(controller, low_frequency_rumble, high_frequency_rumble, (uint)MathFunctions.ClampLow(16f, duration_ms));
            }
        }
    }
}
