/*
 * Shows or hides a song entry's star count, percent text and FC image for one instrument chart,
 * hiding all of them for a Skip instrument.
 */
using StrikeCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SongSelectPanel : MonoBehaviour
{
	[SerializeField]
	private Image star;

	[SerializeField]
	private TextMeshProUGUI percentText;

	[SerializeField]
	private TextMeshProUGUI starCount;

	[SerializeField]
	private Image FCImage;

	public void HideAll()
	{
		starCount.enabled = false;
		star.enabled = false;
		percentText.enabled = false;
		FCImage.enabled = false;
	}

	public void UpdateStarRating(InstrumentChart chart)
	{
		if (chart.Instrument == Instrument.Skip)
		{
			HideAll();
			return;
		}
		if (chart.Stars > 0)
		{
			star.enabled = true;
			starCount.enabled = true;
			// Counts above 7 are capped, so Stars 9 displays as "7".
			starCount.text = Mathf.Min(chart.Stars, 7).ToString();
		}
		else
		{
			star.enabled = false;
			starCount.enabled = false;
		}
		// Only one of the two shows at a time: a chart with a solo shows the FC image, any other
		// shows its Intensity followed by "%".
		if (!chart.HasSolo)
		{
			FCImage.enabled = false;
			percentText.enabled = true;
			percentText.text = chart.Intensity + "%";
		}
		else
		{
			FCImage.enabled = true;
			percentText.enabled = false;
		}
	}
}
