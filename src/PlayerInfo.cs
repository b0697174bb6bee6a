using CHNet.Shared.Serializable;

/// <summary>
/// A drum fill: it starts at Time and lasts Length seconds, and ends on the note that activates
/// star power (NetInfo). A fill that comes too soon after star power is ready is not active.
/// </summary>
public class PlayerInfo : ChartElement
{
	private float positionX;

	private float positionY;

	public ChartNote NetInfo;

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
			return positionX;
		}
		set
		{
			positionX = value;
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
			return positionY;
		}
		set
		{
			positionY = value;
		}
	}

	/// <summary>
	/// Buttons reads from NetInfo, which must be assigned before this getter is used.
	/// </summary>
	public ushort Buttons
	{
		get
		{
			return NetInfo.Buttons;
		}
	}

	public PlayerInfo() { }
}
