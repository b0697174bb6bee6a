using System;
using System.Collections.Generic;
using StrikeCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The song list screen: a header row for each song folder of the library followed by its shown
/// songs. The song under the cursor plays its preview; letters typed search the titles; yellow
/// opens the sort and filter lists, orange the folder list, blue marks a favourite. Picking a song
/// asks each seated player's instrument and difficulty, then loads "Gameplay". Online, the song is
/// asked for the room's setlist instead, the host's red moves the room on to player selection, and
/// the host's commands reach it: play the chosen song, or go back.
/// </summary>
public class SongSelect : BaseMenu
{
	// A favourite song is kept as this key and its checksum.
	private const string FavoritesKey = "favorite ";

	[SerializeField]
	private SectionBrowser sectionBrowser;

	[SerializeField]
	private TextMeshProUGUI searchText;

	// The main menu, shown again on leaving (it sends an online player on to the online menu).
	[SerializeField]
	private GameObject mainMenu;

	// The list's scroll handle.
	[SerializeField]
	private ScrollBar scrollBar;

	// The parts of the list's panels, handed in by SongListAdder.
	public SongSelectPanel[] ˀʷʺʿʻʶʶʴʶʽʶ = new SongSelectPanel[0];

	public Image[] ʷʺʳʲʷʸʻʺʾˀʲ = new Image[0];

	private TextMeshProUGUI[] nameTexts = new TextMeshProUGUI[0];

	private TextMeshProUGUI[] detailTexts = new TextMeshProUGUI[0];

	private TextMeshProUGUI[] headerTexts = new TextMeshProUGUI[0];

	private ScrollingText[] headerScrollers = new ScrollingText[0];

	private ScrollingText[] nameScrollers = new ScrollingText[0];

	private Image[] highlights = new Image[0];

	// The song of each row of the list; null on a folder's header row.
	private readonly List<SongEntry> rowSongs = new List<SongEntry>();

	private readonly List<SongFolder> rowSections = new List<SongFolder>();

	private string search = "";

	// While a song is picked: the seats still to choose, the one choosing, and whether it is
	// choosing the difficulty.
	private List<PlayerSlot> seats;

	private int seatIndex;

	private bool askingDifficulty;

	private SongEntry SelectedSong => seats == null && selectedIndex < rowSongs.Count ? rowSongs[selectedIndex] : null;

	public void ʵʶʿˁʵʽʻʶˁʷˁ(TextMeshProUGUI[] names, TextMeshProUGUI[] details, ScrollingText[] headerScrollers, ScrollingText[] nameScrollers, Image[] icons, TextMeshProUGUI[] infos, Image[] highlights)
	{
		nameTexts = names;
		detailTexts = details;
		this.headerScrollers = headerScrollers;
		this.nameScrollers = nameScrollers;
		this.highlights = highlights;
	}

	public void ˁʻʸʹˁʽʿʻʴʿʽ(TextMeshProUGUI[] headers)
	{
		headerTexts = headers;
	}

	protected override void OnEnable()
	{
		seats = null;
		search = "";
		searchText.text = "";
		// A song played since the scan shows its new best.
		GlobalVariables.Instance.scores.ApplyTo(SongLibrary.AllSongs);
		SongLibrary.Sort(SongLibrary.SortOrder);
		ApplyFilter();
		base.OnEnable();
	}

	protected override void Update()
	{
		// The browser takes the input while it is open, and the frame it closes on.
		if (sectionBrowser.isActiveAndEnabled)
		{
			inputLocked = true;
			return;
		}
		if (seats == null && !inputLocked)
		{
			Search(Input.inputString);
		}
		base.Update();
	}

	private void Search(string typed)
	{
		string before = search;
		foreach (char c in typed)
		{
			if (c == '\b' && search.Length > 0)
			{
				search = search.Substring(0, search.Length - 1);
			}
			else if (char.IsLetter(c))
			{
				search += c;
			}
		}
		if (search != before)
		{
			// The keys typed are not also menu input (backspace is red).
			inputLocked = true;
			searchText.text = search;
			ApplyFilter();
			SetSubMenu(0, true);
		}
	}

	/// <summary>
	/// Shows the songs that have a chart of an instrument that is on, only favourites while that
	/// filter is on, and only titles holding the search.
	/// </summary>
	private void ApplyFilter()
	{
		SongLibrary.ApplyFilter(new SongFilter(Shows, "Song Select", false));
		ShowList();
	}

	private bool Shows(SongEntry song)
	{
		bool instrument = false;
		foreach (Instrument chart in song.chartData.Charts.Keys)
		{
			instrument |= SongLibrary.IsEntryActive(chart.ToString());
		}
		return instrument && (!SongLibrary.IsEntryActive("Favorites") || IsFavorite(song))
			&& song.GetDisplayName().GetCleanText().IndexOf(search, StringComparison.InvariantCultureIgnoreCase) >= 0;
	}

	private static bool IsFavorite(SongEntry song)
	{
		return PlayerPrefs.GetInt(FavoritesKey + song.GetChecksumString()) == 1;
	}

	/// <summary>
	/// Builds the rows from the library's sections, keeping the selected row.
	/// </summary>
	private void ShowList()
	{
		int selected = selectedIndex;
		List<string> labels = new List<string>();
		rowSongs.Clear();
		rowSections.Clear();
		int offset = 0;
		foreach (SongFolder section in SongLibrary.Sections)
		{
			section.BaseOffset = offset;
			offset = section.TotalCount + 1;
			labels.Add(section.Path);
			rowSongs.Add(null);
			rowSections.Add(section);
			for (int i = 0; !section.IsCollapsed && i < section.Songs.Count; i++)
			{
				labels.Add(section.Songs[i].GetDisplayName().GetCleanText() + " - " + section.Songs[i].Artist.GetCleanText());
				rowSongs.Add(section.Songs[i]);
				rowSections.Add(section);
			}
		}
		menuStrings = labels.ToArray();
		allowMultiLanguage = false;
		UpdateItemCount();
		SetSubMenu(selected);
	}

	protected override void RefreshItems()
	{
		base.RefreshItems();
		Instrument instrument = EnumConverter.ToInstrument(GlobalVariables.Instance.PlayerSlots[0].Peer.instrument);
		for (int i = 0; i < nameTexts.Length; i++)
		{
			int row = firstMenuIndex + i;
			SongEntry song = seats == null && row < rowSongs.Count ? rowSongs[row] : null;
			Show(headerTexts, headerScrollers, i, seats == null && song == null && row < rowSongs.Count ? menuStrings[row] : "");
			// The name is the row's entry (the panel's name text is the menu's row).
			Show(nameTexts, nameScrollers, i, i < activeButtons && row < menuStrings.Length ? menuStrings[row] : "");
			detailTexts[i].text = song != null ? song.Artist.GetCleanText() : "";
			highlights[i].enabled = i == submenuNum;
			if (i < ˀʷʺʿʻʶʶʴʶʽʶ.Length && ˀʷʺʿʻʶʶʴʶʽʶ[i] != null)
			{
				ˀʷʺʿʻʶʶʴʶʽʶ[i].UpdateStarRating(song != null ? song.chartData.GetChart(instrument) : new InstrumentChart { Instrument = Instrument.Skip });
			}
		}
		scrollBar.UpdateHandle(menuStrings.Length, selectedIndex);
		SongEntry selected = SelectedSong;
		if (selected != null && BassAudioManager.Instance.CurrentSong != selected)
		{
			BassAudioManager.Instance.CurrentSong = selected;
			GlobalVariables.Instance.CurrentSong = selected;
			BassAudioManager.Instance.PlayPreview(selected);
		}
	}

	// A text with a scroller is shown through it.
	private static void Show(TextMeshProUGUI[] texts, ScrollingText[] scrollers, int i, string text)
	{
		if (i < scrollers.Length && scrollers[i] != null)
		{
			scrollers[i].SetText(text);
		}
		else if (i < texts.Length)
		{
			texts[i].text = text;
		}
	}

	public void SetSelectedSong(SongEntry song)
	{
		int row = rowSongs.IndexOf(song);
		if (row >= 0)
		{
			SetSubMenu(row, true);
		}
	}

	/// <summary>
	/// Green: a header row opens or closes its folder; a song is picked, and while picking each
	/// seat's choice is taken.
	/// </summary>
	public override void HandleChoice()
	{
		if (seats != null)
		{
			TakeChoice();
			return;
		}
		if (selectedIndex >= rowSongs.Count)
		{
			return;
		}
		SongEntry song = rowSongs[selectedIndex];
		if (song == null)
		{
			rowSections[selectedIndex].ToggleCollapsed();
			ShowList();
			return;
		}
		if (GlobalVariables.Instance.IsOnline)
		{
			// Online, the song is asked for the room's setlist.
			((SongSelectHandler)NetworkLobbyController.Instance.GetController(ComponentKind.SongSelect)).SendSong(song);
			return;
		}
		GlobalVariables.Instance.CurrentSong = song;
		seats = GlobalVariables.Instance.PlayerSlots.FindAll(slot => slot.HasPlayer);
		seatIndex = 0;
		AskNextSeat();
	}

	private void AskNextSeat()
	{
		if (seatIndex == seats.Count)
		{
			EndPicking();
			OnPlayClicked();
			return;
		}
		List<string> instruments = new List<string>();
		foreach (Instrument chart in GlobalVariables.Instance.CurrentSong.chartData.Charts.Keys)
		{
			if (Enum.IsDefined(typeof(Chart.InstrumentType), chart.ToString()))
			{
				instruments.Add(chart.ToString());
			}
		}
		askingDifficulty = false;
		SetPlayerSlot(seats[seatIndex]);
		Ask(instruments.ToArray());
	}

	private void Ask(string[] choices)
	{
		menuStrings = choices;
		UpdateItemCount();
		SetSubMenu(0, true);
	}

	private void TakeChoice()
	{
		NetworkPlayer player = seats[seatIndex].Peer;
		if (selectedEntry == null)
		{
			return;
		}
		if (!askingDifficulty)
		{
			player.instrument = (Chart.InstrumentType)Enum.Parse(typeof(Chart.InstrumentType), selectedEntry);
			askingDifficulty = true;
			// The difficulties that the chart has notes for on the chosen instrument.
			Chart chart = new Chart(GlobalVariables.Instance.CurrentSong.folderPath, true);
			List<string> difficulties = new List<string>();
			foreach (Chart.Difficulty2 difficulty in Enum.GetValues(typeof(Chart.Difficulty2)))
			{
				if (chart.HasTrackType(player.instrument, difficulty))
				{
					difficulties.Add(difficulty.ToString());
				}
			}
			Ask(difficulties.ToArray());
			return;
		}
		player.difficulty = (Chart.Difficulty2)Enum.Parse(typeof(Chart.Difficulty2), selectedEntry);
		seatIndex++;
		AskNextSeat();
	}

	private void EndPicking()
	{
		seats = null;
		_playerSlot = null;
		DetectPlayersInMenu(false, false);
	}

	/// <summary>
	/// Red: back to the list, on the picked song, while picking, else out of song select.
	/// </summary>
	public override void OnBackPressed()
	{
		if (seats != null)
		{
			EndPicking();
			ShowList();
			SetSelectedSong(GlobalVariables.Instance.CurrentSong);
			return;
		}
		if (GlobalVariables.Instance.IsOnline)
		{
			// Online, the host's red moves the room on to player selection.
			if (NetworkLobbyController.Instance.IsHost)
			{
				NetworkLobbyController.Instance.SendStatusUpdate(ComponentKind.PlayerSelection);
			}
			return;
		}
		BackClicked();
	}

	/// <summary>
	/// Yellow: the sort and filter lists.
	/// </summary>
	public override void OnSortPressed()
	{
		if (seats == null)
		{
			sectionBrowser.ShowOptionsMenu(false);
		}
	}

	/// <summary>
	/// Orange: the folder list, on the folder of the selected row.
	/// </summary>
	public override void OpenSelectedSong()
	{
		if (seats == null && selectedIndex < rowSections.Count)
		{
			sectionBrowser.OpenSectionAt(SongLibrary.Sections.IndexOf(rowSections[selectedIndex]), false);
		}
	}

	/// <summary>
	/// Blue: the selected song becomes a favourite, or stops being one.
	/// </summary>
	public override void ReapplySort()
	{
		SongEntry song = SelectedSong;
		if (song == null)
		{
			return;
		}
		PlayerPrefs.SetInt(FavoritesKey + song.GetChecksumString(), IsFavorite(song) ? 0 : 1);
		PlayerPrefs.Save();
		ApplyFilter();
	}

	/// <summary>
	/// The sort list's choice: the songs are sorted by it.
	/// </summary>
	public void ApplySortOrder(string sortOrder)
	{
		SongLibrary.Sort(sortOrder ?? SongLibrary.SortOrder);
		ShowList();
		SetSubMenu(0, true);
	}

	public void SelectAllEntries()
	{
		SongLibrary.ActiveEntries.UnionWith(SongLibrary.BaseMenuItems.GetRange(2, SongLibrary.BaseMenuItems.Count - 2));
		ApplyFilter();
		sectionBrowser.RefreshSortMenu();
	}

	public void ClearAllEntries()
	{
		SongLibrary.ActiveEntries.Clear();
		ApplyFilter();
		sectionBrowser.RefreshSortMenu();
	}

	/// <summary>
	/// A filter entry that is on goes off.
	/// </summary>
	public void DisableFilterEntry(string entry)
	{
		SongLibrary.ActiveEntries.Remove(entry);
		ApplyFilter();
	}

	/// <summary>
	/// A filter entry that is off goes on.
	/// </summary>
	public void EnableFilterEntry(string entry)
	{
		SongLibrary.ActiveEntries.Add(entry);
		ApplyFilter();
	}

	public void OnPlayClicked()
	{
		if (GlobalVariables.Instance.CurrentSong != null)
		{
			FadeBehaviour.Instance.FadeToScene("Gameplay", 0f);
		}
	}

	public void BackClicked()
	{
		CloseMenu();
		gameObject.SetActive(false);
		mainMenu.SetActive(true);
	}
}
