// Stands in for the input library's (Rewired) IHOTASTemplate: the HOTAS kind of controller template.
namespace Rewired
{
	public interface IHOTASTemplate : IControllerTemplate
	{
	}
}
