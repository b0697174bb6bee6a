namespace CHNet.Shared.Serializable
{
	/// <summary>
	/// Something drawn on a highway: its start and length in seconds and the lanes it covers.
	/// </summary>
	public interface ChartElement
	{
		float Time { get; }
		float Length { get; }
		ushort Buttons { get; }
	}
}
