/// <summary>
/// The flash across the strike line when an open note is hit.
/// </summary>
public class OpenHitAnimator : Animator
{
}
