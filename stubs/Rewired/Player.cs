// Stands in for the input library's (Rewired) Player: one player's controllers, read as the numeric action ids of
// the game's actions (README, keyboard map). Button states change once a frame, before the scripts' Update.
using System.Collections.Generic;

namespace Rewired
{
	public class Player
	{
		public bool isPlaying = true;

		public readonly PlayerControllerHelper controllers;

		private Dictionary<int, float> current = new Dictionary<int, float>();

		private Dictionary<int, float> previous = new Dictionary<int, float>();

		internal Player()
		{
			controllers = new PlayerControllerHelper();
		}

		public bool GetButton(int actionId)
		{
			return Value(current, actionId) != 0f;
		}

		public bool GetButtonDown(int actionId)
		{
			return Value(current, actionId) != 0f && Value(previous, actionId) == 0f;
		}

		public bool GetButtonUp(int actionId)
		{
			return Value(current, actionId) == 0f && Value(previous, actionId) != 0f;
		}

		public float GetAxis(int actionId)
		{
			return Value(current, actionId);
		}

		public bool GetAnyButtonDown()
		{
			foreach (int actionId in current.Keys)
			{
				if (GetButtonDown(actionId))
					return true;
			}
			return false;
		}

		// Reads every enabled controller of the player: an action takes the strongest value of its bound elements.
		internal void Update()
		{
			Dictionary<int, float> next = previous;
			previous = current;
			current = next;
			current.Clear();
			foreach (Controller controller in controllers.all)
			{
				if (!controller.enabled)
					continue;
				foreach (ActionElementMap map in controller.maps)
				{
					float value = controller.GetElementValue(map);
					if (value != 0f && System.Math.Abs(value) > System.Math.Abs(Value(current, map.actionId)))
						current[map.actionId] = value;
				}
			}
		}

		private static float Value(Dictionary<int, float> state, int actionId)
		{
			return state.TryGetValue(actionId, out float value) ? value : 0f;
		}
	}
}
