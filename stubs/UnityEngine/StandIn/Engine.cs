// Stands in for the engine's player loop: the stand-in's own runner (not an engine API). It runs frames
// (Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destruction, scene loads) in real time
// (Run) or on a virtual clock (Step/Advance, for tests).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace StandIn
{
	public static partial class Engine
	{
		private const float FrameTime = 1f / 60f;

		// The engine's clamp on one frame's delta time.
		private const float MaximumDeltaTime = 1f / 3f;

		private static readonly Stopwatch realClock = Stopwatch.StartNew();

		private static bool realTime;

		private static double virtualSeconds;

		private static bool quitRequested;

		private static bool hasQuit;

		internal static float RealtimeSinceStartup => realTime ? (float)realClock.Elapsed.TotalSeconds : (float)virtualSeconds;

		internal static void RequestQuit()
		{
			quitRequested = true;
		}

		// Runs frames at about 60 per second until Application.Quit or the end of redirected standard input
		// (which ends the run as closing the window does), then sends OnApplicationQuit and unloads everything.
		public static void Run()
		{
			realTime = true;
			quitRequested = false;
			hasQuit = false;
			TerminalInput.Open();
			Console.CancelKeyPress += OnCancelKeyPress;
			try
			{
				// The first scene is there before the first frame.
				LoadPendingScene();
				double last = realClock.Elapsed.TotalSeconds;
				bool focused = false;
				while (!quitRequested)
				{
					double frameStart = realClock.Elapsed.TotalSeconds;
					Step((float)(frameStart - last));
					last = frameStart;
					if (!focused)
					{
						focused = true;
						Focus(true);
					}
					if (TerminalInput.Ended)
						quitRequested = true;
					double rest = frameStart + FrameTime - realClock.Elapsed.TotalSeconds;
					if (rest > 0)
						Thread.Sleep(TimeSpan.FromSeconds(rest));
				}
				if (!hasQuit)
					Quit();
			}
			finally
			{
				Console.CancelKeyPress -= OnCancelKeyPress;
				TerminalInput.Close();
			}
		}

		private static void OnCancelKeyPress(object sender, ConsoleCancelEventArgs e)
		{
			e.Cancel = true;
			quitRequested = true;
		}

		// What the engine does when the application quits: OnApplicationQuit to every active script,
		// PlayerPrefs written, then every object unloaded.
		private static void Quit()
		{
			hasQuit = true;
			foreach (Component component in components.ToArray())
			{
				if (!component.destroyed && component.awoken && component.gameObject.activeInHierarchy)
					Send(component, "OnApplicationQuit");
			}
			PlayerPrefs.Save();
			DestroyAll();
		}

		// Sends OnApplicationFocus(hasFocus) to every active script, as the engine does when the window gains or loses focus.
		private static void Focus(bool hasFocus)
		{
			foreach (Component component in components.ToArray())
			{
				if (!component.destroyed && component.awoken && component.gameObject.activeInHierarchy)
					Send(component, "OnApplicationFocus", hasFocus);
			}
		}

		// One frame of deltaTime seconds (unscaled).
		public static void Step(float deltaTime)
		{
			if (deltaTime > MaximumDeltaTime)
				deltaTime = MaximumDeltaTime;
			if (!realTime)
				virtualSeconds += deltaTime;
			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			TerminalInput.Frame();
			Rewired.ReInput.Update();

			RunStarts();
			SendToEnabled("FixedUpdate");
			StepPhysics2D(Time.deltaTime);
			SendToEnabled("Update");
			StepCoroutines(false);
			SendToEnabled("LateUpdate");
			StepCoroutines(true);
			ProcessDestroys();
			LoadPendingScene();
			// What the new scene's Awake destroyed is gone before its first frame.
			ProcessDestroys();
			Compact();
			if (quitRequested && !hasQuit)
				Quit();
		}

		// Frames of 1/60 s until the given seconds have passed.
		public static void Advance(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++)
				Step(FrameTime);
		}

		// Queues a key line as redirected standard input gives it (key names, or "wait S"), for tests.
		public static void Feed(string line)
		{
			TerminalInput.Enqueue(line);
		}

		// Destroys every object; time back to 0; clears quit, input, pending work (for tests).
		public static void Reset()
		{
			DestroyAll();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			quitRequested = false;
			hasQuit = false;
			realTime = false;
			virtualSeconds = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.unscaledDeltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			TerminalInput.Clear();
			Rewired.ReInput.Reset();
			Resources.Clear();
			PlayerPrefs.Forget();
		}

		private static void RunStarts()
		{
			for (int i = 0; i < components.Count; i++)
			{
				Component component = components[i];
				if (component.started || component.destroyed || !component.enabledState)
					continue;
				component.started = true;
				Send(component, "Start");
			}
		}

		private static void SendToEnabled(string message)
		{
			int count = components.Count;
			for (int i = 0; i < count; i++)
			{
				Component component = components[i];
				if (component.started && component.enabledState && !component.destroyed)
					Send(component, message);
			}
		}
	}
}
