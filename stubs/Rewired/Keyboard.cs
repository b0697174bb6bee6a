// Stands in for the input library's (Rewired) Keyboard: its keys are the engine's (UnityEngine.Input, fed by the
// terminal or by test key lines); ReInput gives it the map a fresh install has (README, keyboard map).
using UnityEngine;

namespace Rewired
{
	public sealed class Keyboard : Controller
	{
		public Keyboard() : base(ControllerType.Keyboard)
		{
		}

		internal override float GetElementValue(ActionElementMap map)
		{
			return Input.GetKey(map.keyCode) ? 1f : 0f;
		}
	}
}
