// Stands in for the input library's (Rewired) ControllerType: the kinds of controller a player can hold.
namespace Rewired
{
	public enum ControllerType
	{
		Keyboard,
		Joystick,
		Custom
	}
}
