// Stands in for the input library's (Rewired) ControllerTemplate: the base of the controller templates (src/Rewired/),
// built on a payload that describes the controller.
namespace Rewired
{
	public abstract class ControllerTemplate : IControllerTemplate
	{
		protected ControllerTemplate(object payload)
		{
		}
	}
}
