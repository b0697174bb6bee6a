// Stands in for the input library's (Rewired) Controller: a device with its map of elements to action ids.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public abstract class Controller
	{
		public bool enabled = true;

		public readonly ControllerType type;

		// The controller's bindings, as its maps of a fresh install hold them.
		public readonly List<ActionElementMap> maps = new List<ActionElementMap>();

		protected Controller(ControllerType type)
		{
			this.type = type;
		}

		// Binds keys of the terminal to the action (the keyboard's keys, or a joystick's buttons).
		internal void Bind(int actionId, params KeyCode[] keys)
		{
			foreach (KeyCode key in keys)
				maps.Add(new ActionElementMap(actionId, key, key.ToString()));
		}

		// The value of a bound element this frame: 0 when idle, up to 1 when pressed.
		internal abstract float GetElementValue(ActionElementMap map);
	}
}
