// Stands in for the input library's (Rewired) ReInput: the input configuration a fresh install has (players, the
// keyboard and joystick maps, the custom controller definitions; listed in the README) and the update of every
// player's input once a frame, before the scripts' Update (called by the engine stand-in's frame).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		// One player a seat.
		private const int PlayerCount = 4;

		public static bool isReady => true;

		public static PlayerHelper players { get; private set; }

		public static ControllerHelper controllers { get; private set; }

		// Raised at each input update, before the players read their controllers: the game sets its custom
		// controllers' axes here.
		public static event Action InputSourceUpdateEvent;

		static ReInput()
		{
			Reset();
		}

		// A fresh configuration: the keyboard on player 0 and a joystick on each other player, with their default maps,
		// no custom controllers.
		internal static void Reset()
		{
			InputSourceUpdateEvent = null;
			players = new PlayerHelper(PlayerCount);
			controllers = new ControllerHelper(new Dictionary<int, Dictionary<string, int>>
			{
				// The MIDI drum kit: each pad's axis plays the drum action of its pad.
				[1] = new Dictionary<string, int>
				{
					["Snare"] = 1, ["Tom1"] = 2, ["Tom2"] = 3, ["Tom3"] = 0,
					["Cymbal1"] = 37, ["Cymbal2"] = 38, ["Cymbal3"] = 39, ["Kick"] = 4,
					["StartPad"] = 6, ["SelectPad"] = 7
				}
			});
			Keyboard keyboard = controllers.Keyboard;
			keyboard.Bind(0, KeyCode.Alpha1, KeyCode.Return);
			keyboard.Bind(1, KeyCode.Alpha2, KeyCode.Backspace);
			keyboard.Bind(2, KeyCode.Alpha3);
			keyboard.Bind(3, KeyCode.Alpha4);
			keyboard.Bind(4, KeyCode.Alpha5);
			keyboard.Bind(5, KeyCode.UpArrow);
			keyboard.Bind(14, KeyCode.DownArrow);
			keyboard.Bind(8, KeyCode.UpArrow, KeyCode.DownArrow);
			keyboard.Bind(15, KeyCode.LeftArrow);
			keyboard.Bind(16, KeyCode.RightArrow);
			keyboard.Bind(6, KeyCode.Escape);
			keyboard.Bind(7, KeyCode.Q);
			keyboard.Bind(9, KeyCode.W);
			keyboard.Bind(24, KeyCode.Alpha6);
			keyboard.Bind(37, KeyCode.Alpha7);
			keyboard.Bind(38, KeyCode.Alpha8);
			keyboard.Bind(39, KeyCode.Alpha9);
			players.GetPlayer(0).controllers.AddController(keyboard, true);
			// A joystick (guitar controller) plugged in for each of players 1-3: one set of keys, told apart by the
			// modifier held with them.
			KeyCode[] modifiers = { KeyCode.None, KeyCode.LeftControl, KeyCode.LeftAlt };
			for (int i = 0; i < modifiers.Length; i++)
			{
				Joystick joystick = new Joystick(modifiers[i]);
				for (int fret = 0; fret < 5; fret++)
					joystick.Bind(fret, KeyCode.F2 + fret);
				joystick.Bind(5, KeyCode.PageUp);
				joystick.Bind(14, KeyCode.PageDown);
				joystick.Bind(8, KeyCode.PageUp, KeyCode.PageDown);
				joystick.Bind(15, KeyCode.Home);
				joystick.Bind(16, KeyCode.End);
				joystick.Bind(6, KeyCode.Insert);
				joystick.Bind(7, KeyCode.Delete);
				joystick.Bind(9, KeyCode.F7);
				joystick.Bind(24, KeyCode.F8);
				for (int cymbal = 0; cymbal < 3; cymbal++)
					joystick.Bind(37 + cymbal, KeyCode.F9 + cymbal);
				players.GetPlayer(i + 1).controllers.AddController(joystick, true);
			}
		}

		internal static void Update()
		{
			InputSourceUpdateEvent?.Invoke();
			foreach (Player player in players.AllPlayers)
				player.Update();
		}
	}
}
