using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The gameplay scene's pause menu. A seat's start button pauses the song (its clock and audio)
/// and shows the entries; Resume (or start, or red) goes on from the same time, Restart plays the
/// song again, Options and Song Settings open their menus, Quit leaves for the main menu.
/// </summary>
public class PauseMenu : BaseMenu
{
	private const int StartAction = 6;

	private static readonly string[] HostStrings = new string[] { "Resume", "Restart", "Quit" };

	[SerializeField]
	private GameManager gameManager;

	[SerializeField]
	private InGameSettingsMenu optionsMenu;

	[SerializeField]
	private SongSettingsMenu songSettingsMenu;

	[SerializeField]
	private TextMeshProUGUI pausedText;

	/// <summary>
	/// The song's own settings were changed while paused: they take effect when it starts again,
	/// so resuming restarts it.
	/// </summary>
	public bool SettingsChanged { get; set; }

	protected override void Update()
	{
		if (!gameManager.IsPaused)
		{
			if (StartPressed())
			{
				Pause();
			}
			return;
		}
		if (StartPressed())
		{
			Resume();
			return;
		}
		base.Update();
	}

	private bool StartPressed()
	{
		return GlobalVariables.Instance.PlayerSlots.Exists(slot => slot.RewiredPlayer != null && slot.RewiredPlayer.GetButtonDown(StartAction));
	}

	private void Pause()
	{
		gameManager.Pause();
		if (!gameManager.IsPaused)
		{
			return;
		}
		pausedText.text = LanguageManager.Instance.Translate("PAUSED");
		inputLocked = true;
		CleanUpMenu(false, false);
		ConstructMenu();
	}

	private void Resume()
	{
		if (SettingsChanged)
		{
			gameManager.RestartSong();
			return;
		}
		gameManager.StartResumeCoroutine();
		pausedText.text = "";
		RefreshItems();
	}

	/// <summary>
	/// Rows show only while the song is paused.
	/// </summary>
	protected override void RefreshItems()
	{
		if (gameManager.IsPaused)
		{
			base.RefreshItems();
			return;
		}
		foreach (TextMeshProUGUI row in textObjects)
		{
			row.text = "";
		}
	}

	/// <summary>
	/// A pause the online host made: the entries that act for every player of the session.
	/// </summary>
	public void ShowHostStrings()
	{
		menuStrings = HostStrings;
		if (gameManager.IsPaused)
		{
			ConstructMenu();
			return;
		}
		Pause();
	}

	public override void HandleChoice()
	{
		switch (selectedEntry)
		{
			case "Resume":
				Resume();
				break;
			case "Restart":
				gameManager.RestartSong();
				break;
			case "Options":
				gameObject.SetActive(false);
				optionsMenu.gameObject.SetActive(true);
				break;
			case "Song Settings":
				gameObject.SetActive(false);
				songSettingsMenu.gameObject.SetActive(true);
				break;
			case "Quit":
				SceneManager.LoadScene("Main Menu");
				break;
		}
	}

	public override void Confirm()
	{
		Resume();
	}
}
