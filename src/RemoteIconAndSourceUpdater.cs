using UnityEngine;

/// <summary>
/// Brings the song library up to date before songs are first picked: with showPopup, the scan's
/// progress popup is shown while it runs.
/// </summary>
public class RemoteIconAndSourceUpdater : MonoBehaviour
{
	[SerializeField]
	private SongScan songScan;

	public void DoIconAndSourceUpdate(bool showPopup)
	{
		if (showPopup)
		{
			songScan.StartSongscan(false);
		}
		else
		{
			SongScan.Begin(false);
		}
	}
}
