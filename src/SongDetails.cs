/*
 * Shows the current song's name and artist on a CanvasFader panel. Start fills both labels from
 * GlobalVariables and GameSettings, then fades the panel in or out. Most public methods only start
 * a fade-out with a fixed argument. The others snap the panel visible, fade it in, or toggle it
 * based on CanvasFader.IsShown.
 */
using StrikeCore;

using TMPro;

using UnityEngine;

public class SongDetails : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI SongName;
	[SerializeField] private TextMeshProUGUI Artist;
	[SerializeField] private CanvasFader canvasFader;

	public void SetFaderActive(bool songSelectSong)
	{
		// A song chosen from song select appears at once, while any other song fades in.
		if (songSelectSong) canvasFader.SnapVisible(true); else canvasFader.StartFadeIn(0f);
	}

	public void ShowNameLong()
	{
		canvasFader.StartFadeOut(1590);
	}
	
	public void ShowArtistWide()
	{
		canvasFader.StartFadeOut(960);
	}
	
	public void ShowArtistNarrow()
	{
		canvasFader.StartFadeOut(320);
	}

	public void ShowNameWide()
	{
		canvasFader.StartFadeOut(1135);
	}

	public void SetFaderState(bool songSelectSong)
	{
		if (songSelectSong) canvasFader.SnapVisible(true); else canvasFader.StartFadeIn(0f);
	}

	public void ShowNameMedium()
	{
		canvasFader.StartFadeOut(371);
	}
	public void ShowArtistMedium()
	{
		canvasFader.StartFadeOut(577);
	}
	
	public void ToggleFader()
	{
		// The panel's current IsShown state decides the direction of the toggle.
		if (!canvasFader.IsShown)
			canvasFader.StartFadeIn(0f);
		else
			canvasFader.StartFadeOut(0f);
	}

	public void ShowArtistHidden()
	{
		canvasFader.StartFadeOut(0);
	}

	public void ShowArtistLate()
	{
		canvasFader.StartFadeOut(729);
	}

	public void ShowNameHidden()
	{
		canvasFader.StartFadeOut(0);
	}
	
	public void ToggleFaderAlt()
	{
		// Unlike ToggleFader, a hidden panel gets BeginHide here instead of a fade-in.
		if (!canvasFader.IsShown)
			canvasFader.BeginHide();
		else
			canvasFader.StartFadeOut(0f);
	}

	public void SetFaderVisible(bool songSelectSong)
	{
		if (songSelectSong) canvasFader.SnapVisible(true); else canvasFader.StartFadeIn(0f);
	}
	public void ShowNameShort()
	{
		canvasFader.StartFadeOut(171);
	}
	public void ShowArtistCompact()
	{
		canvasFader.StartFadeOut(320);
	}
	public void ShowNameFar()
	{
		canvasFader.StartFadeOut(1996);
	}
	
	private void Start()
	{
		// The speed percentage is added only when SongSpeed is not its preset value, so default
		// speed shows the bare title.
		SongName.text = GlobalVariables.Instance.CurrentSong.Name.RawText + (GameSettings.SongSpeed.IsPresetValue ? "" : " (" + GameSettings.SongSpeed.GetPercentString + ")");
		Artist.text = GlobalVariables.Instance.CurrentSong.Artist.RawText;
		// In practice mode, or with difficultyDisplayer off, the details fade in; otherwise a
		// fade-out starts with argument 3.
		if (GlobalVariables.Instance.isPracticeMode || !GameSettings.difficultyDisplayer)
			canvasFader.StartFadeIn(0f);
		else
			canvasFader.StartFadeOut(3);
	}
	public void ShowArtistFar()
	{
		canvasFader.StartFadeOut(1934);
	}
}
