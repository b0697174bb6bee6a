// Stands in for the input library's (Rewired) IFlightYokeTemplate: the FlightYoke kind of controller template.
namespace Rewired
{
	public interface IFlightYokeTemplate : IControllerTemplate
	{
	}
}
