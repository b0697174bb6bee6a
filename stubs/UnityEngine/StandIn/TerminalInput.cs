// Stands in for the keyboard of the engine's window: keys come from the terminal. With standard input
// redirected, each line names one or more KeyCodes (joined by '+' or spaces) pressed on the next frame and
// released on the one after; a line "wait S" lets S seconds pass before the next line is read; the end of the
// input ends the run; a line "midi NOTE VELOCITY" is a note-on from the MIDI stand-in's test kit; a line
// "click NAME [N]" is a mouse click on the N-th (default first) shown button of that object name. With an
// interactive terminal, keys are read as they are typed, without blocking.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;

namespace StandIn
{
	internal static class TerminalInput
	{
		private static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();

		private static readonly List<KeyCode> pressedLastFrame = new List<KeyCode>();

		private static volatile bool inputEnded;

		private static bool redirected;

		private static bool interactive;

		private static float waitUntil;

		internal static void Open()
		{
			redirected = Console.IsInputRedirected;
			interactive = !redirected;
			if (!redirected)
				return;
			inputEnded = false;
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
					lines.Enqueue(line);
				inputEnded = true;
			});
			reader.IsBackground = true;
			reader.Start();
		}

		internal static void Close()
		{
			interactive = false;
			redirected = false;
		}

		// True once redirected input has ended and every line of it has been played.
		internal static bool Ended => redirected && inputEnded && lines.IsEmpty && pressedLastFrame.Count == 0
			&& Engine.RealtimeSinceStartup >= waitUntil;

		internal static void Enqueue(string line)
		{
			lines.Enqueue(line);
		}

		internal static void Clear()
		{
			while (lines.TryDequeue(out _))
			{
			}
			pressedLastFrame.Clear();
			waitUntil = 0f;
			Input.Clear();
		}

		internal static void Frame()
		{
			List<KeyCode> up = new List<KeyCode>(pressedLastFrame);
			List<KeyCode> down = new List<KeyCode>();
			string typed = "";
			bool releasing = pressedLastFrame.Count > 0;
			pressedLastFrame.Clear();
			if (!releasing)
			{
				float now = Engine.RealtimeSinceStartup;
				while (now >= waitUntil && lines.TryDequeue(out string line))
				{
					line = line.Trim();
					if (line.Length == 0 || line.StartsWith("#"))
						continue;
					if (line.StartsWith("wait ", StringComparison.OrdinalIgnoreCase))
					{
						if (float.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
							waitUntil = now + seconds;
						else
							Debug.LogWarning("Input line not understood: " + line);
						continue;
					}
					if (line.StartsWith("midi ", StringComparison.OrdinalIgnoreCase))
					{
						MidiNoteOn(line);
						continue;
					}
					if (line.StartsWith("click ", StringComparison.OrdinalIgnoreCase))
					{
						Click(line.Substring(6).Trim());
						continue;
					}
					down = ParseKeys(line);
					typed = Typed(down);
					if (down.Count > 0)
						break;
				}
			}
			if (interactive)
				ReadConsole(down, ref typed);
			pressedLastFrame.AddRange(down);
			Input.SetFrame(up, down, typed);
		}

		// "midi NOTE VELOCITY": a note-on played on the MIDI stand-in's test kit (drum channel).
		private static void MidiNoteOn(string line)
		{
			string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 3 && byte.TryParse(parts[1], out byte note) && byte.TryParse(parts[2], out byte velocity) && note < 128 && velocity < 128)
				MidiDriver.Receive(0x99, note, velocity);
			else
				Debug.LogWarning("Input line not understood: " + line);
		}

		// "click NAME [N]": the N-th shown button named NAME, in the order the buttons were made, runs its listeners.
		private static void Click(string target)
		{
			int space = target.LastIndexOf(' ');
			int n = 1;
			if (space > 0 && int.TryParse(target.Substring(space + 1), out n))
				target = target.Substring(0, space);
			else
				n = 1;
			foreach (UnityEngine.UI.Button button in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>())
			{
				if (button.name == target && button.enabled && --n == 0)
				{
					button.onClick.Invoke();
					return;
				}
			}
			Debug.LogWarning("No button to click: " + target);
		}

		private static List<KeyCode> ParseKeys(string line)
		{
			List<KeyCode> keys = new List<KeyCode>();
			foreach (string name in line.Split(new[] { '+', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (TryParseKey(name, out KeyCode key))
					keys.Add(key);
				else
					Debug.LogWarning("Unknown key: " + name);
			}
			return keys;
		}

		private static bool TryParseKey(string name, out KeyCode key)
		{
			if (name.Length == 1)
			{
				char c = char.ToLowerInvariant(name[0]);
				key = char.IsDigit(c) ? KeyCode.Alpha0 + (c - '0') : (KeyCode)c;
				return c > ' ' && c < 127 && Enum.IsDefined(typeof(KeyCode), key);
			}
			return Enum.TryParse(name, true, out key) && !char.IsDigit(name[0]) && name[0] != '-' && Enum.IsDefined(typeof(KeyCode), key);
		}

		// The text the keys type, as the engine's inputString gives it.
		private static string Typed(List<KeyCode> keys)
		{
			bool shift = keys.Contains(KeyCode.LeftShift) || keys.Contains(KeyCode.RightShift);
			string typed = "";
			foreach (KeyCode key in keys)
			{
				if (key >= KeyCode.Space && key <= KeyCode.Tilde)
				{
					char c = (char)key;
					typed += shift ? char.ToUpperInvariant(c) : c;
				}
				else if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9)
					typed += (char)('0' + (key - KeyCode.Keypad0));
				else if (key == KeyCode.Return || key == KeyCode.KeypadEnter)
					typed += "\n";
				else if (key == KeyCode.Backspace)
					typed += "\b";
			}
			return typed;
		}

		private static void ReadConsole(List<KeyCode> down, ref string typed)
		{
			try
			{
				while (Console.KeyAvailable)
				{
					ConsoleKeyInfo info = Console.ReadKey(true);
					KeyCode key = FromConsole(info);
					if (key != KeyCode.None)
						down.Add(key);
					if ((info.Modifiers & ConsoleModifiers.Shift) != 0)
						down.Add(KeyCode.LeftShift);
					if ((info.Modifiers & ConsoleModifiers.Control) != 0)
						down.Add(KeyCode.LeftControl);
					if ((info.Modifiers & ConsoleModifiers.Alt) != 0)
						down.Add(KeyCode.LeftAlt);
					if (info.Key == ConsoleKey.Enter)
						typed += "\n";
					else if (info.Key == ConsoleKey.Backspace)
						typed += "\b";
					else if (!char.IsControl(info.KeyChar) && info.KeyChar != '\0')
						typed += info.KeyChar;
				}
			}
			catch (InvalidOperationException)
			{
				interactive = false;
			}
		}

		private static KeyCode FromConsole(ConsoleKeyInfo info)
		{
			ConsoleKey k = info.Key;
			if (k >= ConsoleKey.A && k <= ConsoleKey.Z)
				return KeyCode.A + (k - ConsoleKey.A);
			if (k >= ConsoleKey.D0 && k <= ConsoleKey.D9)
				return KeyCode.Alpha0 + (k - ConsoleKey.D0);
			if (k >= ConsoleKey.NumPad0 && k <= ConsoleKey.NumPad9)
				return KeyCode.Keypad0 + (k - ConsoleKey.NumPad0);
			if (k >= ConsoleKey.F1 && k <= ConsoleKey.F15)
				return KeyCode.F1 + (k - ConsoleKey.F1);
			switch (k)
			{
			case ConsoleKey.UpArrow: return KeyCode.UpArrow;
			case ConsoleKey.DownArrow: return KeyCode.DownArrow;
			case ConsoleKey.LeftArrow: return KeyCode.LeftArrow;
			case ConsoleKey.RightArrow: return KeyCode.RightArrow;
			case ConsoleKey.Enter: return KeyCode.Return;
			case ConsoleKey.Escape: return KeyCode.Escape;
			case ConsoleKey.Spacebar: return KeyCode.Space;
			case ConsoleKey.Backspace: return KeyCode.Backspace;
			case ConsoleKey.Tab: return KeyCode.Tab;
			case ConsoleKey.Delete: return KeyCode.Delete;
			case ConsoleKey.Insert: return KeyCode.Insert;
			case ConsoleKey.Home: return KeyCode.Home;
			case ConsoleKey.End: return KeyCode.End;
			case ConsoleKey.PageUp: return KeyCode.PageUp;
			case ConsoleKey.PageDown: return KeyCode.PageDown;
			}
			char c = char.ToLowerInvariant(info.KeyChar);
			return c > ' ' && c < 127 && Enum.IsDefined(typeof(KeyCode), (KeyCode)c) ? (KeyCode)c : KeyCode.None;
		}
	}
}
