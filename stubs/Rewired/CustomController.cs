// Stands in for the input library's (Rewired) CustomController: a controller whose axes the game sets itself
// (the MIDI drum kit); each named axis is bound to an action id by its definition.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public sealed class CustomController : Controller
	{
		private readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		internal CustomController(IDictionary<string, int> axisActions) : base(ControllerType.Custom)
		{
			foreach (KeyValuePair<string, int> axis in axisActions)
			{
				axes[axis.Key] = 0f;
				maps.Add(new ActionElementMap(axis.Value, KeyCode.None, axis.Key));
			}
		}

		public void SetAxisValue(string axisName, float value)
		{
			if (!axes.ContainsKey(axisName))
			{
				Debug.LogError("Custom controller has no axis " + axisName);
				return;
			}
			axes[axisName] = Mathf.Clamp(value, -1f, 1f);
		}

		internal override float GetElementValue(ActionElementMap map)
		{
			return axes[map.elementIdentifierName];
		}
	}
}
