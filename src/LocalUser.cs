/// <summary>
/// The local user's extras.
/// </summary>
public class LocalUser
{
	/// <summary>
	/// Score digits are shown at random.
	/// </summary>
	public bool lucky;

	/// <summary>
	/// The star thresholds of the score stay where they are.
	/// </summary>
	public bool AvoidPenalty;
}
