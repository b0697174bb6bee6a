/// <summary>
/// One lane's hit flame on the strike line: it opens while the lane's fret is held and plays a
/// closed hit for a note hit without it.
/// </summary>
public class HitAnimator : Animator
{
	public bool IsOpen { get; private set; }

	public bool IsPlayingClosedHit { get; set; }

	public void PlayOpenAnimation()
	{
		IsOpen = true;
		ShowFinalFrame();
	}

	public void CloseOpenAnimation()
	{
		IsOpen = false;
		PauseAtFirstFrame();
	}

	/// <summary>
	/// Plays the hit, in the highlight colour for a sustain; closed is a hit with no fret held.
	/// </summary>
	public void Restart(bool sustain, bool closed)
	{
		IsPlayingClosedHit = closed;
		Restart(sustain);
	}
}
