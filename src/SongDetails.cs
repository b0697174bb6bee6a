using StrikeCore;

using TMPro;

using UnityEngine;

/// <summary>
/// Fills the song panel's title and artist once on start and passes show/hide requests to the
/// canvas fader.
/// </summary>
public class SongDetails : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI SongName;
	[SerializeField] private TextMeshProUGUI Artist;
	[SerializeField] private CanvasFader canvasFader;

	public void SetFaderActive(bool songSelectSong)
	{
		canvasFader.FadeIn(songSelectSong);
	}

	public void ShowNameLong()
	{
		canvasFader.FadeOut(1590);
	}
	
	public void ShowArtistWide()
	{
		canvasFader.FadeOutLinear(960);
	}
	
	public void ShowArtistNarrow()
	{
		canvasFader.FadeOutEasedQuintic(320);
	}

	public void ShowNameWide()
	{
		canvasFader.FadeOutEasedQuintic(1135);
	}

	public void SetFaderState(bool songSelectSong)
	{
		canvasFader.FadeIn_OverlayedLogos(songSelectSong);
	}

	public void ShowNameMedium()
	{
		canvasFader.FadeOut(371);
	}
	public void ShowArtistMedium()
	{
		canvasFader.FadeOutLinear(577);
	}
	
	public void ToggleFader()
	{
		if (!canvasFader.isOpen)
			canvasFader.OpenCloseControl();
		else
			canvasFader.CancelTween();
	}

	public void ShowArtistHidden()
	{
		canvasFader.FadeOutLinear(0);
	}

	public void ShowArtistLate()
	{
		canvasFader.FadeOutLinear(729);
	}

	public void ShowNameHidden()
	{
		canvasFader.FadeOut(0);
	}
	
	public void ToggleFaderAlt()
	{
		if (!canvasFader.isOpen)
			canvasFader.ToggleOpen();
		else
			canvasFader.CancelTween();
	}

	public void SetFaderVisible(bool songSelectSong)
	{
		canvasFader.FadeIn_OverlayedLogos(songSelectSong);
	}
	public void ShowNameShort()
	{
		canvasFader.FadeOut(171);
	}
	public void ShowArtistCompact()
	{
		canvasFader.FadeOutLinear(320);
	}
	public void ShowNameFar()
	{
		canvasFader.FadeOut(1996);
	}
	
	private void Start()
	{
		// The speed percentage is added only when SongSpeed is not its preset value, so default
		// speed shows the bare title.
		SongName.text = GlobalVariables.currentSongData.chartSongData.Name.Localized + (((NumericGameSetting<int>)GameSettings.SongSpeed).IsPresetValue ? "" : " (" + GameSettings.SongSpeed.GetPercentString + ")");
		Artist.text = GlobalVariables.currentSongData.chartSongData.Artist.Localized;
		// Practice runs, or a disabled difficulty display, take the overlayed-logo fade in;
		// otherwise the panel fades out.
		if (GlobalVariables.Instance.isPracticeMode || !(bool)GameSettings.difficultyDisplayer)
			canvasFader.FadeIn_OverlayedLogos(false);
		else
			canvasFader.FadeOutLinear(3);
	}
	public void ShowArtistFar()
	{
		canvasFader.FadeOutLinear(1934);
	}
}
