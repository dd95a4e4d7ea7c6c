using System;

using SDL2;

namespace RalreLin
{
/// <summary>
/// The class that holds information about a device's button state
/// </summary>
public struct InputInfo
{
	/// <summary>
	/// The ID of the input (basically a hash value)
	/// </summary>
	public InputID ID { get; private set; }

	/// <summary>
	/// The device type that the input is coming from
	/// </summary>
	public DeviceType Device { get; private set; }

	/// <summary>
	/// The device number that the input is coming from
	/// </summary>
	public int DeviceIndex { get; private set; }

	/// <summary>
	/// If this hash is tied to a keyboard, this value is defined and identifies the key on the keyboard
	/// </summary>
	public SDL.SDL_Keycode Key { get; private set; }

	/// <summary>
	/// If this hash is tied to a mouse, this value is defined and identifies the button on the mouse
	/// </summary>
	public MouseButton MouseButton { get; private set; }

	/// <summary>
	/// If this hash is tied to a controller, this value is defined and identifies a button on the controller
	/// </summary>
	public SDL.SDL_GameControllerButton ControllerButton { get; private set; }

	/// <summary>
	/// If this hash is tied to a controller, this value is defined and identifies a axis on the controller
	/// </summary>
	public SDL.SDL_GameControllerAxis ControllerAxis { get; private set; }

	public object Input { get; private set; }

	/// <summary>
	/// State information about the previous state
	/// </summary>
	public int PrevButtonValue { get; private set; }

	/// <summary>
	/// State information about the current state of the button
	/// </summary>
	public int ButtonValue { get; private set; }

	public ButtonState ButtonState { get {
			if (ButtonValue != 0)
				return (PrevButtonValue != 0) ? ButtonState.HELD : ButtonState.PRESSED;
			return (PrevButtonValue != 0) ? ButtonState.RELEASED : ButtonState.NONE;
		}
	}

	/// <summary>
	/// Creates an input data structure for a click of an input and sends out the current button value to activate input events
	/// </summary>
	public InputInfo(DeviceType device, int deviceIndex, object inputButton, int buttonValue)
	: this()
	{
		Device = device;
		if (Device == DeviceType.GAME_CONTROLLER)
			DeviceIndex = GameControllerManager.GameControllers[deviceIndex].Index;
		else
			DeviceIndex = deviceIndex;
		Input = inputButton;
		if (Input is SDL.SDL_Keycode)
			Key = (SDL.SDL_Keycode)Input;
		else if (Input is MouseButton)
			MouseButton = (MouseButton)Input;
		else if (Input is SDL.SDL_GameControllerButton)
			ControllerButton = (SDL.SDL_GameControllerButton)Input;
		else if (Input is SDL.SDL_GameControllerAxis)
			ControllerAxis = (SDL.SDL_GameControllerAxis)Input;
		PrevButtonValue = 0;
		ButtonValue = buttonValue;

		ID = new InputID(Device, DeviceIndex, Input);
	}

	public InputInfo Update() {
		PrevButtonValue = ButtonValue;
		return this;
	}

	public InputInfo OnInput(InputInfo input) {
		ButtonValue = input.ButtonValue;
		return this;
	}

	public override string ToString() {
		return ID.ToString() + "^" + ButtonState + (Input is SDL.SDL_GameControllerAxis ? " (" + ButtonValue + ")" : "");
	}
}
}
