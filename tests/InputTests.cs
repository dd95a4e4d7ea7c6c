/*
 * Checks InputManager's per-frame button states, named actions, game controllers and mouse
 * position on the empty probe scene. The constructor starts a HookedGame and Dispose stops it, and
 * the tests read states through its Script, so each reading is taken during an Update.
 * Harness.Push drains queued events before pushing, so each pushed event is read by the following
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SDL2;
using Xunit;
using static RalreLin.Tests.Harness;
using static SDL2.SDL;

namespace RalreLin.Tests
{
    public class InputTests : IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor, so HookedGame's call to Harness.Init
        /// precedes Start.
        /// </summary>
        private readonly HookedGame game = new HookedGame();

        public InputTests()
        {
            Start("probe", game);
            // Reads whatever events are already queued, so they do not show up in the test's own
            // frames.
            Drain();
        }

        public void Dispose() => Stop();

        /// <summary>
        /// The first true check wins, in the order pressed, held, released.
        /// </summary>
        private static string State(object input, int deviceIndex = 0) =>
            InputManager.IsPressed(input, deviceIndex) ? "pressed" :
            InputManager.IsHeld(input, deviceIndex) ? "held" :
            InputManager.IsReleased(input, deviceIndex) ? "released" : "none";

        private static void PushMouse(MouseButton button, bool down)
        {
            SDL_Event e = new SDL_Event { type = down ? SDL_EventType.SDL_MOUSEBUTTONDOWN : SDL_EventType.SDL_MOUSEBUTTONUP };
            e.button.button = (byte)button;
            Push(e);
            Frames();
        }

        [Fact]
        public void KeysAndMouseButtonsArePressedThenHeldThenReleasedThenGone()
        {
            List<string> keys = new List<string>(), mouse = new List<string>();
            game.Script = () =>
            {
                keys.Add(State(SDL_Keycode.SDLK_x));
                mouse.Add(State(MouseButton.RIGHT));
            };

            KeyDown(SDL_Keycode.SDLK_x);
            Frames();
            KeyUp(SDL_Keycode.SDLK_x);
            PushMouse(MouseButton.RIGHT, true);
            Frames();
            PushMouse(MouseButton.RIGHT, false);
            Frames();

            // Seven updates run: KeyDown, Frames, KeyUp, PushMouse, Frames, PushMouse, Frames. The
            // key goes pressed, held, released over the first three, and the mouse button does the
            // same over the fourth to sixth.
            Assert.Equal(new[] { "pressed", "held", "released", "none", "none", "none", "none" }, keys);
            Assert.Equal(new[] { "none", "none", "none", "pressed", "held", "released", "none" }, mouse);
            // An unknown input gives NONE rather than an exception.
            Assert.Equal(ButtonState.NONE, InputManager.GetInputState("not an input"));
        }

        [Fact]
        public void NamedActionsFollowTheInputTheyAreBoundTo()
        {
            bool pressed = false, held = false, released = false;
            InputManager.AddAction("fire", SDL_Keycode.SDLK_SPACE);
            // The second binding replaces the first, so Space no longer triggers fire.
            InputManager.AddAction("fire", MouseButton.LEFT); // a name holds one binding
            game.Script = () =>
            {
                pressed |= InputManager.ActionButtonIsPressed("fire");
                held |= InputManager.ActionButtonIsHeld("fire");
                released |= InputManager.ActionButtonIsReleased("fire");
            };

            KeyDown(SDL_Keycode.SDLK_SPACE);
            Frames();
            Assert.False(pressed || held);
            PushMouse(MouseButton.LEFT, true);
            Frames();
            PushMouse(MouseButton.LEFT, false);
            // No extra Frames is needed, since PushMouse runs the frame that reads the release.
            Assert.True(pressed && held && released);

            InputManager.RemoveAction("fire");
            Assert.Throws<KeyNotFoundException>(() => InputManager.ActionButtonIsPressed("fire"));
        }

        [Fact]
        public void ControllersConnectPressButtonsMoveSticksRumbleAndDisconnect()
        {
            // Attaches a virtual game controller with 6 axes, 15 buttons and no hats; the returned
            // device index is detached in finally.
            int device = SDL_JoystickAttachVirtual((int)SDL_JoystickType.SDL_JOYSTICK_TYPE_GAMECONTROLLER, 6, 15, 0);
            try
            {
                // The manager is expected to pick the device up within 30 frames.
                Assert.True(FramesUntil(() => GameControllerManager.GameControllerCount == 1, 30));
                GameController controller = GameControllerManager.GameControllers.Values.Single();
                IntPtr joystick = SDL_GameControllerGetJoystick(controller.Controller);

                string seen = "";
                game.Script = () => seen += State(SDL_GameControllerButton.SDL_CONTROLLER_BUTTON_A, controller.Index)[0];
                SDL_JoystickSetVirtualButton(joystick, (int)SDL_GameControllerButton.SDL_CONTROLLER_BUTTON_A, 1);
                Frames(3);
                SDL_JoystickSetVirtualButton(joystick, (int)SDL_GameControllerButton.SDL_CONTROLLER_BUTTON_A, 0);
                Frames(2);
                // First letters of each frame's state: three frames down give pressed, held, held,
                // then two frames up give released, none.
                Assert.Equal("phhrn", seen);
                game.Script = null;

                SDL_JoystickSetVirtualAxis(joystick, (int)SDL_GameControllerAxis.SDL_CONTROLLER_AXIS_LEFTX, 16000);
                SDL_JoystickSetVirtualAxis(joystick, (int)SDL_GameControllerAxis.SDL_CONTROLLER_AXIS_RIGHTY, -20000);
                Frames(3);
                // Axis values come back raw, each on its own component of the stick's vector.
                Assert.Equal(new Vector2(16000, 0), InputManager.GetGameControllerAnalogStick(GameControllerAnalogStick.LEFT, controller.Index));
                Assert.Equal(new Vector2(0, -20000), InputManager.GetGameControllerAnalogStick(GameControllerAnalogStick.RIGHT, controller.Index));
                SDL_JoystickSetVirtualAxis(joystick, (int)SDL_GameControllerAxis.SDL_CONTROLLER_AXIS_LEFTX, 5000); // inside the dead zone
                Frames(3);
                Assert.Equal(0, InputManager.GetGameControllerAxisValue(SDL_GameControllerAxis.SDL_CONTROLLER_AXIS_LEFTX, controller.Index));

                // Only checked to run without throwing.
                GameControllerManager.GameControllerRumble(controller.Index, 1000, 1000, 5);
            }
            finally { SDL_JoystickDetachVirtual(device); }
            // After detaching, the manager is expected to drop the controller within 30 frames.
            Assert.True(FramesUntil(() => GameControllerManager.GameControllerCount == 0, 30));
            Assert.Empty(GameControllerManager.GameControllers);
        }

        [Fact]
        public void MousePositionFollowsThePointer()
        {
            SDL_WarpMouseInWindow(Engine.Window, 150, 100);
            // The warped position is read back at once, with no frame in between.
            Assert.Equal(new Vector2(150, 100), InputManager.GetMouseWindowPosition());
        }
    }
}
