// Stands in for the input library's (Rewired) IRacingWheelTemplate: the RacingWheel kind of controller template.
namespace Rewired
{
	public interface IRacingWheelTemplate : IControllerTemplate
	{
	}
}
