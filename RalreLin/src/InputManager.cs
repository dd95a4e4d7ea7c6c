/*
 * Tracks the live state of keyboard keys, mouse buttons, and controller buttons and axes. Device
 * events arrive through OnInput, Update advances every stored entry once per frame, and the query
 * methods read the resulting ButtonState or raw value. An entry exists only while its input is
 * active, so a missing entry reads as NONE or zero. Named actions map a string to one boxed input
 * value, whose runtime type decides which device is queried.
 */
using System.Collections.Generic;
using System.Linq;
using static SDL2.SDL;

namespace RalreLin
{
    public static class InputManager
    {
        /// <summary>
        /// Keyed by device, device index and input value; OnInput adds entries and Update drops
        /// them once they go idle.
        /// </summary>
        private static Dictionary<InputID, InputInfo> Inputs { get; set; }

        /// <summary>
        /// Values are boxed SDL_Keycode, MouseButton, SDL_GameControllerButton or
        /// SDL_GameControllerAxis, so one action name holds exactly one binding.
        /// </summary>
        private static Dictionary<string, object> Actions { get; set; }

        public static void Initialize()
        {
            Inputs = new Dictionary<InputID, InputInfo>();
            Actions = new Dictionary<string, object>();
        }

        public static void Update()
        {
            //Update the input state for all inputs that are currently down
            for (int i = 0; i < Inputs.Count(); i++)
            {
                // A fresh list of the values is built on every pass, because removing an entry
                // shifts the ones behind it in the list. Stepping i back after a removal keeps the
                // entry that moves into slot i from being skipped.
                var id = Inputs.Values.ToList()[i].ID;
                // The updated entry is written back under the same ID, so whatever Update returns
                // replaces the stored one.
                Inputs[id] = Inputs[id].Update();

                //Remove the input from the dictionary after it has finished updating
                if (Inputs[id].ButtonValue == 0 && Inputs[id].PrevButtonValue == 0)
                {
                    Inputs.Remove(id);
                    i--;
                }
            }
        }

        public static void Shutdown()
        {
            // Only the input states are cleared; action bindings stay in place.
            Inputs.Clear();
        }

        /// <summary>
        /// The first event for an ID is stored as it is; later events for the same ID are merged
        /// through the stored entry's OnInput, and its result replaces the entry.
        /// </summary>
        internal static void OnInput(InputInfo input)
        {
            //Either add the event to the log, or update an already existing event
            if (Inputs.ContainsKey(input.ID))
                Inputs[input.ID] = Inputs[input.ID].OnInput(input);
            else
                Inputs[input.ID] = input;
        }

        internal static ButtonState GetInputState(object input, int deviceIndex = 0)
        {
            DeviceType device;
            // The runtime type of the boxed value picks the device. Both controller buttons and
            // axes map to GAME_CONTROLLER, and any other type returns NONE without a lookup.
            if (input is SDL_Keycode)
                device = DeviceType.KEYBOARD;
            else if (input is MouseButton)
                device = DeviceType.MOUSE;
            else if (input is SDL_GameControllerButton || input is SDL_GameControllerAxis)
                device = DeviceType.GAME_CONTROLLER;
            else return ButtonState.NONE;

            // For keyboard and mouse this only matches when the caller passes index 0, which the
            // public query methods always do.
            var id = new InputID(device, deviceIndex, input);
            if (Inputs.ContainsKey(id)) return Inputs[id].ButtonState;
            return ButtonState.NONE;
        }

        /// <summary>
        /// Returns true if the key is pressed
        /// </summary>
        /// <param name="input">Expects a key code (SDL_Keycode), mouse button (MouseButton) 
        /// or a game controller button (SDL_GameControllerButton / SDL_GameControllerAxis)</param>
        /// <param name="deviceIndex">This is only used if the input is for a game controller</param>
        public static bool IsPressed(object input, int deviceIndex = 0)
        {
            // Keyboard and mouse queries always use device index 0, so deviceIndex only matters
            // for controller buttons and axes.
            if (input is SDL_Keycode)
                return GetInputState((SDL_Keycode)input, 0) == ButtonState.PRESSED;
            else if (input is MouseButton)
                return GetInputState((MouseButton)input, 0) == ButtonState.PRESSED;
            else if (input is SDL_GameControllerButton)
                return GetInputState((SDL_GameControllerButton)input, deviceIndex) == ButtonState.PRESSED;
            else if (input is SDL_GameControllerAxis)
                return GetInputState((SDL_GameControllerAxis)input, deviceIndex) == ButtonState.PRESSED;
            else return false;
        }

        /// <summary>
        /// Returns true if the key is held down
        /// </summary>
        /// <param name="input">Expects a key code (SDL_Keycode), mouse button (MouseButton) 
        /// or a game controller button (SDL_GameControllerButton / SDL_GameControllerAxis)</param>
        /// <param name="deviceIndex">This is only used if the input is for a game controller</param>
        public static bool IsHeld(object input, int deviceIndex = 0)
        {
            // Same dispatch as IsPressed, compared against HELD.
            if (input is SDL_Keycode)
                return GetInputState((SDL_Keycode)input, 0) == ButtonState.HELD;
            else if (input is MouseButton)
                return GetInputState((MouseButton)input, 0) == ButtonState.HELD;
            else if (input is SDL_GameControllerButton)
                return GetInputState((SDL_GameControllerButton)input, deviceIndex) == ButtonState.HELD;
            else if (input is SDL_GameControllerAxis)
                return GetInputState((SDL_GameControllerAxis)input, deviceIndex) == ButtonState.HELD;
            else return false;
        }

        /// <summary>
        /// Returns true if the key is released
        /// </summary>
        /// <param name="input">Expects a key code (SDL_Keycode), mouse button (MouseButton) 
        /// or a game controller button (SDL_GameControllerButton / SDL_GameControllerAxis)</param>
        /// <param name="deviceIndex">This is only used if the input is for a game controller</param>
        public static bool IsReleased(object input, int deviceIndex = 0)
        {
            // Same dispatch as IsPressed, compared against RELEASED.
            if (input is SDL_Keycode)
                return GetInputState((SDL_Keycode)input, 0) == ButtonState.RELEASED;
            else if (input is MouseButton)
                return GetInputState((MouseButton)input, 0) == ButtonState.RELEASED;
            else if (input is SDL_GameControllerButton)
                return GetInputState((SDL_GameControllerButton)input, deviceIndex) == ButtonState.RELEASED;
            else if (input is SDL_GameControllerAxis)
                return GetInputState((SDL_GameControllerAxis)input, deviceIndex) == ButtonState.RELEASED;
            else return false;
        }

        /// <summary>Returns the value of a game controller axis button (-32767 - 32767)</summary>
        public static short GetGameControllerAxisValue(SDL_GameControllerAxis axis, int deviceIndex = 0)
        {
            var id = new InputID(DeviceType.GAME_CONTROLLER, deviceIndex, axis);
            // The stored ButtonValue is narrowed to short; an axis with no entry reads as 0, the
            // centred position.
            if (Inputs.ContainsKey(id)) return (short)Inputs[id].ButtonValue;
            return 0;
        }

        public static Vector2 GetGameControllerAnalogStick(GameControllerAnalogStick analogStick, int deviceIndex = 0)
        {
            // The left stick axes are the default, so LEFT needs no case body and only RIGHT swaps
            // both axes.
            var horizontal = SDL_GameControllerAxis.SDL_CONTROLLER_AXIS_LEFTX;
            var vertical = SDL_GameControllerAxis.SDL_CONTROLLER_AXIS_LEFTY;
            switch (analogStick)
            {
                case GameControllerAnalogStick.LEFT:
                    break;
                case GameControllerAnalogStick.RIGHT:
                    horizontal = SDL_GameControllerAxis.SDL_CONTROLLER_AXIS_RIGHTX;
                    vertical = SDL_GameControllerAxis.SDL_CONTROLLER_AXIS_RIGHTY;
                    break;
            }

            // Each component is read raw, with no dead zone applied. For example, LEFTX stored at
            // 16000 with no LEFTY entry gives (16000, 0) for LEFT.
            return new Vector2(GetGameControllerAxisValue(horizontal, deviceIndex), GetGameControllerAxisValue(vertical, deviceIndex));
        }

        /// <summary>
        /// Assigning by key replaces any earlier binding with the same name, whatever its device.
        /// </summary>
        public static void AddAction(string action, SDL_Keycode key)
            => Actions[action] = key;
        public static void AddAction(string action, MouseButton button)
            => Actions[action] = button;
        public static void AddAction(string action, SDL_GameControllerButton button)
            => Actions[action] = button;
        public static void AddAction(string action, SDL_GameControllerAxis axis)
            => Actions[action] = axis;

        /// <summary>
        /// Removing a name that is not bound does nothing.
        /// </summary>
        public static void RemoveAction(string action) 
            => Actions.Remove(action);

        /// <summary>
        /// The indexer throws KeyNotFoundException if the action was never added or has been
        /// removed.
        /// </summary>
        public static bool ActionButtonIsPressed(string action, int deviceIndex = 0) 
            => IsPressed(Actions[action], deviceIndex);
        public static bool ActionButtonIsHeld(string action, int deviceIndex = 0) 
            => IsHeld(Actions[action], deviceIndex);
        public static bool ActionButtonIsReleased(string action, int deviceIndex = 0) 
            => IsReleased(Actions[action], deviceIndex);
        
        public static Vector2 GetMouseWindowPosition()
        {
            // Position relative to the window that has mouse focus.
            SDL_GetMouseState(out int x, out int y);
            return new Vector2(x, y);
        }

        public static Vector2 GetMouseGlobalPosition()
        {
            // Position in desktop coordinates rather than window coordinates.
            SDL_GetGlobalMouseState(out int x, out int y);
            return new Vector2(x, y);
        }

        public static Vector2 GetMouseMovement()
        {
            // Motion since the previous call to SDL_GetRelativeMouseState, not an absolute
            // position.
            SDL_GetRelativeMouseState(out int x, out int y);
            return new Vector2(x, y);
        }

        /// <summary>Returns a string of all down buttons for debugging</summary>
        public static string DownButtonsToString()
        {
            // Builds one line per device, each joined from InputInfo's string form. Controller
            // entries at value zero are left out, while keyboard and mouse entries are listed for
            // as long as they are stored.
            return $"{string.Join(", ", Inputs.Values.Where(i => i.Device == DeviceType.KEYBOARD))}\n" +
                $"{string.Join(", ", Inputs.Values.Where(i => i.Device == DeviceType.MOUSE))}\n" +
                $"{string.Join(", ", Inputs.Values.Where(i => i.Device == DeviceType.GAME_CONTROLLER && i.ButtonValue != 0))}";
        }
    }
}
