/*
 * Declares six sealed controller template types that differ only in their interface and
 * identifier. Each is built from an opaque payload handed straight to the ControllerTemplate base
 * constructor. Each also exposes a static readonly typeGuid, fixed when the type initialises, that
 * names the template kind apart from any instance.
 */
namespace Rewired
{
    public sealed class GamepadTemplate : ControllerTemplate, IGamepadTemplate, IControllerTemplate
    {
        /// <summary>
        /// Static and readonly, so every GamepadTemplate shares one value that can be compared
        /// without constructing a template.
        /// </summary>
        public static readonly System.Guid typeGuid = new System.Guid("83b427e4-086f-47f3-bb06-be266abd1ca5");

        /// <summary>
        /// Adds no state of its own; the payload is passed unchanged to the base.
        /// </summary>
        public GamepadTemplate(object payload) : base(payload)
        {
        }
    }
}

namespace Rewired
{
    public sealed class RacingWheelTemplate : ControllerTemplate, IRacingWheelTemplate, IControllerTemplate
    {
        public static readonly System.Guid typeGuid = new System.Guid("104e31d8-9115-4dd5-a398-2e54d35e6c83");

        public RacingWheelTemplate(object payload) : base(payload)
        {
        }
    }
}

namespace Rewired
{
    public sealed class HOTASTemplate : ControllerTemplate, IHOTASTemplate, IControllerTemplate
    {
        public static readonly System.Guid typeGuid = new System.Guid("061a00cf-d8c2-4f8d-8cb5-a15a010bc53e");

        public HOTASTemplate(object payload) : base(payload)
        {
        }
    }
}

namespace Rewired
{
    public sealed class FlightYokeTemplate : ControllerTemplate, IFlightYokeTemplate, IControllerTemplate
    {
        public static readonly System.Guid typeGuid = new System.Guid("f311fa16-0ccc-41c0-ac4b-50f7100bb8ff");

        public FlightYokeTemplate(object payload) : base(payload)
        {
        }
    }
}

namespace Rewired
{
    public sealed class FlightPedalsTemplate : ControllerTemplate, IFlightPedalsTemplate, IControllerTemplate
    {
        public static readonly System.Guid typeGuid = new System.Guid("f6fe76f8-be2a-4db2-b853-9e3652075913");

        public FlightPedalsTemplate(object payload) : base(payload)
        {
        }
    }
}

namespace Rewired
{
    public sealed class SixDofControllerTemplate : ControllerTemplate, ISixDofControllerTemplate, IControllerTemplate
    {
        /// <summary>
        /// Each of the six identifiers shown is different, so a typeGuid picks out exactly one
        /// template kind.
        /// </summary>
        public static readonly System.Guid typeGuid = new System.Guid("2599beb3-522b-43dd-a4ef-93fd60e5eafa");

        public SixDofControllerTemplate(object payload) : base(payload)
        {
        }
    }
}
