// Stands in for the input library's (Rewired) IFlightPedalsTemplate: the FlightPedals kind of controller template.
namespace Rewired
{
	public interface IFlightPedalsTemplate : IControllerTemplate
	{
	}
}
