using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The picture of the video pass: a flash at each click of the calibrator's click track, on the
/// calibrator's clock, for the player to tap along with.
/// </summary>
public class CalVideoRenderer : MonoBehaviour
{
	/// <summary>
	/// How long a flash stays lit, in seconds.
	/// </summary>
	private const double FlashLength = 0.1;

	[SerializeField]
	private GameObject flash;

	/// <summary>
	/// The click nearest the calibrator's time, whose flash shows; the calibrator looks for the
	/// click of a tap from it on.
	/// </summary>
	public int clickIDx;

	private Calibrator calibrator;

	private void Awake()
	{
		calibrator = GetComponent<Calibrator>();
	}

	public void Reset()
	{
		clickIDx = 0;
		flash.SetActive(false);
	}

	public void updateTime()
	{
		List<Beat> clicks = calibrator.Beats;
		double time = calibrator.Elapsed;
		// The index moves on half-way to the next click, so a late tap still finds its own click.
		while (clickIDx + 1 < clicks.Count && time - clicks[clickIDx].Time > clicks[clickIDx + 1].Time - time)
		{
			clickIDx++;
		}
		flash.SetActive(time >= clicks[clickIDx].Time && time < clicks[clickIDx].Time + FlashLength);
	}
}
