/// <summary>
/// A six-fret player: two rows of three frets, held as ChartNote.FretButtons (the lower row B1-B3 in
/// the low three bits, the upper row W1-W3 in the next three), and the open strum. A note is hit
/// only with exactly its frets: a fret of the other row is another note, so no lower fret anchors.
/// </summary>
public sealed class GHLPlayer : BaseGuitarPlayer
{
	/// <summary>
	/// The fret actions in the order of the FretButtons bits: B1, B2, B3, W1, W2, W3.
	/// </summary>
	public static readonly int[] FretActions = { 0, 1, 2, 3, 4, 24 };

	public override ushort StrumMask => (ushort)ChartNote.FretButtons.Open;

	protected override void PollButtonState()
	{
		if (!isBeingPlayed || profile.isRemotePlayer)
		{
			return;
		}
		pressedButtonMask = 0;
		for (int i = 0; i < FretActions.Length; i++)
		{
			if (inputHub.RewiredPlayer.GetButton(FretActions[i]))
			{
				pressedButtonMask |= (ushort)(1 << i);
			}
		}
		if (pressedButtonMask == 0 && inputHub.RewiredPlayer.GetButton(StrumAction))
		{
			pressedButtonMask = StrumMask;
		}
		base.PollButtonState();
	}
}
