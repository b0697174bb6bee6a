// Stands in for the native MIDI input library (MidiDriver): the MIDI input devices of the machine. One device is
// listed, a test drum kit; its note-on messages are the lines "midi NOTE VELOCITY" of the stand-in's key input
// (standard input, or StandIn.Engine.Feed in tests).
using System;
using System.Collections.Generic;

public class MidiDriver : IDisposable
{
	public enum Api
	{
		Unspecified
	}

	// The devices this machine has.
	internal static readonly string[] Devices = { "Test Drum Kit" };

	// The inputs open on each device.
	internal static readonly List<MidiInputSource> OpenInputs = new List<MidiInputSource>();

	public MidiDriver(Api api)
	{
	}

	public int GetInputDeviceCount()
	{
		return Devices.Length;
	}

	// The device's name; "" when the index has no device.
	public string GetInputDeviceIdentifier(int index)
	{
		return index >= 0 && index < Devices.Length ? Devices[index] : "";
	}

	public void Dispose()
	{
	}

	// A message played on the test kit, at the time it arrives.
	internal static void Receive(byte status, byte data1, byte data2)
	{
		double timestamp = UnityEngine.Time.realtimeSinceStartup;
		lock (OpenInputs)
		{
			foreach (MidiInputSource input in OpenInputs)
			{
				if (input.DeviceName == Devices[0])
					input.Enqueue(timestamp, status, data1, data2);
			}
		}
	}
}
