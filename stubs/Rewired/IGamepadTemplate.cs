// Stands in for the input library's (Rewired) IGamepadTemplate: the Gamepad kind of controller template.
namespace Rewired
{
	public interface IGamepadTemplate : IControllerTemplate
	{
	}
}
