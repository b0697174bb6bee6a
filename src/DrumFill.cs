using CHNet.Shared.Serializable;

/// <summary>
/// A drum fill: it starts at Time and lasts Length seconds, and ends on the note that activates
/// star power (ActivationNote). A fill that comes too soon after star power is ready is not active.
/// </summary>
public class DrumFill : ChartElement
{
	private float time;

	private float length;

	public ChartNote ActivationNote;

	private uint timestamp;

	private int index;

	private bool isActive;

	public int Index
	{
		get
		{
			return index;
		}
		set
		{
			index = value;
		}
	}

	public float Time
	{
		get
		{
			return time;
		}
		set
		{
			time = value;
		}
	}

	public bool IsActive
	{
		get
		{
			return isActive;
		}
		set
		{
			isActive = value;
		}
	}

	public uint Timestamp
	{
		get
		{
			return timestamp;
		}
		set
		{
			timestamp = value;
		}
	}

	public float Length
	{
		get
		{
			return length;
		}
		set
		{
			length = value;
		}
	}

	/// <summary>
	/// Buttons reads from ActivationNote, which must be assigned before this getter is used.
	/// </summary>
	public ushort Buttons
	{
		get
		{
			return ActivationNote.Buttons;
		}
	}

	public DrumFill() { }
}
