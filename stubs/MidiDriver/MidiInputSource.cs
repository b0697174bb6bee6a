// Stands in for the native MIDI input library's (MidiDriver) input port: one device opened by its index, whose
// messages wait in a queue until the game processes them.
using System;
using System.Collections.Concurrent;

public class MidiInputSource : IDisposable
{
	// Called for each message: device name, time in seconds, status byte, the two data bytes.
	public Action<string, double, byte, byte, byte> sendCallback;

	private readonly ConcurrentQueue<(double, byte, byte, byte)> messages = new ConcurrentQueue<(double, byte, byte, byte)>();

	public string DeviceName { get; }

	public MidiInputSource(int deviceIndex)
	{
		if (deviceIndex < 0 || deviceIndex >= MidiDriver.Devices.Length)
			throw new ArgumentException("No MIDI input device " + deviceIndex);
		DeviceName = MidiDriver.Devices[deviceIndex];
		lock (MidiDriver.OpenInputs)
			MidiDriver.OpenInputs.Add(this);
	}

	internal void Enqueue(double timestamp, byte status, byte data1, byte data2)
	{
		messages.Enqueue((timestamp, status, data1, data2));
	}

	// Hands the waiting messages to sendCallback, in the order they came.
	public void ProcessMessages()
	{
		while (messages.TryDequeue(out (double time, byte status, byte data1, byte data2) message))
			sendCallback?.Invoke(DeviceName, message.time, message.status, message.data1, message.data2);
	}

	public void Dispose()
	{
		lock (MidiDriver.OpenInputs)
			MidiDriver.OpenInputs.Remove(this);
	}
}
