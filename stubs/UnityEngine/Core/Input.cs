// Stands in for the engine's UnityEngine.Input: the keys of the frame, fed by the terminal (StandIn.TerminalInput).
// Mouse buttons are the keys Mouse0.. (the terminal has no pointer, so the mouse stays at the origin).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

		private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		private static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

		public static string inputString { get; private set; } = "";

		public static Vector3 mousePosition => Vector3.zero;

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return released.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		// The state of a new frame: the keys released and pressed since the last one, and the text typed.
		internal static void SetFrame(IEnumerable<KeyCode> up, IEnumerable<KeyCode> down, string typed)
		{
			pressed.Clear();
			released.Clear();
			foreach (KeyCode key in up)
			{
				if (held.Remove(key))
					released.Add(key);
			}
			foreach (KeyCode key in down)
			{
				if (held.Add(key))
					pressed.Add(key);
			}
			inputString = typed;
		}

		internal static void Clear()
		{
			held.Clear();
			pressed.Clear();
			released.Clear();
			inputString = "";
		}
	}
}
