// Stands in for the input library's (Rewired) IControllerTemplate: what every controller template is.
namespace Rewired
{
	public interface IControllerTemplate
	{
	}
}
