using SDL2;

namespace RalreLin {
/// <summary>
/// A hash that uniquely identifies an input (from a keyboard, controller, mouse, etc.)
/// </summary>
public struct InputID
{
	/// <summary>
	/// The device type that the input is coming from
	/// </summary>
	public DeviceType Device { get; private set; }

	/// <summary>
	/// The device number that the input is coming from
	/// </summary>
	public int DeviceIndex { get; private set; }

	/// <summary>
	/// The actual <see cref="SDL2.SDL.SDL_Keycode"/><see cref="MouseButton"/><see cref="SDL2.SDL.SDL_GameControllerButton"/>/<see cref="SDL2.SDL.SDL_GameControllerAxis"/>
	/// </summary>
	public object Input { get; private set; }

	/// <summary>
	/// Creates a hash id that identifies a specific input device and button
	/// </summary>
	public InputID(DeviceType device, int deviceIndex, object input)
	: this()
	{
		Device = device;
		DeviceIndex = deviceIndex;
		Input = input;
	}

	public override string ToString()
	{ return Device.ToString() + "[" + DeviceIndex + "]." + Input.ToString(); }
}
}
