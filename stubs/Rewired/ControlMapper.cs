// Stands in for the input library's (Rewired) ControlMapper: the screen on which the player changes the keys of
// the keyboard map. Its screen is log lines, one binding (action id and key) at a time: UpArrow/DownArrow pick a
// binding, Return waits for the next key pressed and binds it (Escape cancels), Escape closes the screen.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
	public class ControlMapper : MonoBehaviour
	{
		private int selected;

		private bool listening;

		private int openedFrame;

		public bool isOpen { get; private set; }

		public void Open()
		{
			isOpen = true;
			listening = false;
			selected = 0;
			// The key that opened the screen is not read by it.
			openedFrame = Time.frameCount;
			Show();
		}

		private void Update()
		{
			if (!isOpen || Time.frameCount == openedFrame)
				return;
			List<ActionElementMap> maps = ReInput.controllers.Keyboard.maps;
			if (listening)
			{
				KeyCode key = FirstKeyDown();
				if (key == KeyCode.None)
					return;
				listening = false;
				if (key != KeyCode.Escape)
				{
					maps[selected].keyCode = key;
					maps[selected].elementIdentifierName = key.ToString();
				}
				Show();
			}
			else if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
			{
				selected = (selected + (Input.GetKeyDown(KeyCode.UpArrow) ? maps.Count - 1 : 1)) % maps.Count;
				Show();
			}
			else if (Input.GetKeyDown(KeyCode.Return))
			{
				listening = true;
				Debug.Log("Control mapper: press the new key for action " + maps[selected].actionId);
			}
			else if (Input.GetKeyDown(KeyCode.Escape))
			{
				isOpen = false;
				Debug.Log("Control mapper closed");
			}
		}

		private void Show()
		{
			ActionElementMap map = ReInput.controllers.Keyboard.maps[selected];
			Debug.Log("Control mapper: action " + map.actionId + ": " + map.keyCode);
		}

		private static KeyCode FirstKeyDown()
		{
			foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
			{
				if (key != KeyCode.None && Input.GetKeyDown(key))
					return key;
			}
			return KeyCode.None;
		}
	}
}
