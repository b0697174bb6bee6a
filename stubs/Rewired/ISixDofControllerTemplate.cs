// Stands in for the input library's (Rewired) ISixDofControllerTemplate: the SixDofController kind of controller template.
namespace Rewired
{
	public interface ISixDofControllerTemplate : IControllerTemplate
	{
	}
}
