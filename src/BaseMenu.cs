using System.Collections.Generic;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list menu: the entries of menuStrings shown in the rows of textObjects and
/// backgroundObjects, one selected row and a scroll offset, read from the input players of the
/// joined seats (or of the one seat the menu was opened for). Up and down move the selection and
/// wrap round; green runs ConfirmSelection and red runs HandleConfirm, whose base forms call
/// each menu's select and back under the name it gives them (MIDISetupMenu's comment and prompt:
/// green reaches its HandleCancel, red its HandleConfirm).
/// </summary>
public abstract class BaseMenu : MonoBehaviour
{
	// The input library's action ids that menus read (README, keyboard map).
	private const int GreenAction = 0;

	private const int RedAction = 1;

	private const int YellowAction = 2;

	private const int BlueAction = 3;

	private const int OrangeAction = 4;

	private const int UpAction = 5;

	private const int SelectAction = 7;

	private const int DownAction = 14;

	private const int LeftAction = 15;

	private const int RightAction = 16;

	// Rows a menu shows when its scene gives it none.
	private const int DefaultRowCount = 10;

	/// <summary>
	/// Set by the NoteBomber cheat.
	/// </summary>
	public static bool RED;

	/// <summary>
	/// Random note mischief in the note renderers.
	/// </summary>
	public static bool ChaosMode;

	public static bool ʶʷʽʾʻʾˀˁʷʴˀ
	{
		get { return ChaosMode; }
		set { ChaosMode = value; }
	}

	public string[] menuStrings = new string[0];

	public TextMeshProUGUI[] textObjects;

	public Image[] backgroundObjects;

	public Color defaultColor = Color.white;

	public Color highlightColor = Color.black;

	/// <summary>
	/// Entries are shown translated.
	/// </summary>
	public bool allowMultiLanguage = true;

	/// <summary>
	/// True while the menu is shown (set on enable, cleared on disable).
	/// </summary>
	[HideInInspector]
	public bool menuOpened;

	/// <summary>
	/// Set on enable: the frame a menu opens on takes none of its input, so the press that opened
	/// it does not reach it too.
	/// </summary>
	protected bool inputLocked;

	/// <summary>
	/// The selected row among the shown ones.
	/// </summary>
	protected int submenuNum;

	/// <summary>
	/// The entries scrolled past above the first row.
	/// </summary>
	protected int firstMenuIndex;

	/// <summary>
	/// The rows in use: the entries, as many as there are rows.
	/// </summary>
	protected int activeButtons;

	/// <summary>
	/// The most entries that can be scrolled past.
	/// </summary>
	protected int maxSubMenusSkipped;

	/// <summary>
	/// The entry being edited with left and right (null: none).
	/// </summary>
	protected string selectedOption;

	/// <summary>
	/// The seat the menu was opened for; null takes input from every joined seat.
	/// </summary>
	protected PlayerSlot _playerSlot;

	private readonly List<Player> menuPlayers = new List<Player>();

	private TextMeshProUGUI cursorText;

	public BaseMenu()
	{
	}

	public int selectedIndex => firstMenuIndex + submenuNum;

	public string selectedEntry => selectedIndex < menuStrings.Length ? menuStrings[selectedIndex] : null;

	// The same state under the names that ServerListMenu and SettingsMenu use.
	protected int ʻʳˀʼʿʽʹʲʼʾʷ
	{
		get { return firstMenuIndex; }
		set { firstMenuIndex = value; }
	}

	protected int ʳʿʻʻʵʷʸʾʷʳʳ
	{
		get { return submenuNum; }
		set { submenuNum = value; }
	}

	protected int ˀʸʳʷʳʺʻʴʴʿʵ
	{
		get { return activeButtons; }
		set { activeButtons = value; }
	}

	protected int ʶʹʶʴʿʴˁʿʼʸʶ
	{
		get { return maxSubMenusSkipped; }
		set { maxSubMenusSkipped = value; }
	}

	protected int ʿʶʵʿʽʿʴʳʸʾʼ => selectedIndex;

	protected bool ʿˁʲˁʴʸʿˁˁʹʸ
	{
		get { return inputLocked; }
		set { inputLocked = value; }
	}

	protected string ʲʿʿʾʽʸʾˀʳʳˀ => selectedEntry;

	/// <summary>
	/// The entry whose activation is pending (SettingsMenu).
	/// </summary>
	protected string ʾʺʲʻʺʳʲʲʶʿʳ;

	protected virtual void Start()
	{
		// A menu whose OnEnable does not come here (ServerListMenu) still reads the seats' input.
		if (menuPlayers.Count == 0)
		{
			DetectPlayersInMenu(false, false);
		}
		RefreshItems();
	}

	protected virtual void OnEnable()
	{
		menuOpened = true;
		inputLocked = true;
		DetectPlayersInMenu(false, false);
		UpdateItemCount();
		RefreshItems();
	}

	protected virtual void OnDisable()
	{
		menuOpened = false;
		inputLocked = false;
	}

	protected virtual void Update()
	{
		if (inputLocked)
		{
			inputLocked = false;
			return;
		}
		foreach (Player player in menuPlayers.ToArray())
		{
			// A handler may close this menu, or change its players; the rest of this frame's input is then not its.
			if (!isActiveAndEnabled)
			{
				return;
			}
			ReadInput(player);
		}
	}

	private void ReadInput(Player player)
	{
		if (player.GetButtonDown(UpAction))
		{
			MoveUp();
		}
		else if (player.GetButtonDown(DownAction))
		{
			MoveDown();
		}
		else if (player.GetButtonDown(LeftAction))
		{
			MoveLeft();
		}
		else if (player.GetButtonDown(RightAction))
		{
			MoveRight();
		}
		else if (player.GetButtonDown(GreenAction))
		{
			ConfirmSelection();
		}
		else if (player.GetButtonDown(RedAction))
		{
			HandleConfirm();
		}
		else if (player.GetButtonDown(YellowAction))
		{
			CoarseDecrement();
			OnSortPressed();
		}
		else if (player.GetButtonDown(BlueAction))
		{
			CoarseIncrement();
			ReapplySort();
		}
		else if (player.GetButtonDown(OrangeAction))
		{
			HandleNext();
			OpenSelectedSong();
			JoinServerDetails();
		}
		else if (player.GetButtonDown(SelectAction))
		{
			EnsureListLoaded();
		}
	}

	/// <summary>
	/// Takes input from the joined local seats again (every caller asks for all of them, with no
	/// joining).
	/// </summary>
	public void DetectPlayersInMenu(bool firstSeatOnly, bool allowJoin)
	{
		menuPlayers.Clear();
		if (_playerSlot != null)
		{
			menuPlayers.Add(_playerSlot.RewiredPlayer);
			return;
		}
		if (!GlobalVariables.Instance)
		{
			return;
		}
		foreach (PlayerSlot slot in GlobalVariables.Instance.PlayerSlots)
		{
			if (slot.RewiredPlayer != null && !menuPlayers.Contains(slot.RewiredPlayer))
			{
				menuPlayers.Add(slot.RewiredPlayer);
			}
		}
	}

	/// <summary>
	/// An input player that no seat holds, pressing green this frame; null when there is none.
	/// </summary>
	public static Player FindJoiningPlayer()
	{
		foreach (Player player in ReInput.players.AllPlayers)
		{
			if (player.GetButtonDown(GreenAction) && !GlobalVariables.Instance.PlayerSlots.Exists(slot => slot.RewiredPlayer == player))
			{
				return player;
			}
		}
		return null;
	}

	/// <summary>
	/// The menu takes input from this seat alone.
	/// </summary>
	public void SetPlayerSlot(PlayerSlot slot)
	{
		_playerSlot = slot;
		DetectPlayersInMenu(false, false);
	}

	// The rows the scene would give; without them the menu makes its own. A text of its own
	// shows the selected entry.
	private void EnsureRows()
	{
		if (cursorText != null)
		{
			return;
		}
		if (textObjects == null || textObjects.Length == 0)
		{
			textObjects = new TextMeshProUGUI[DefaultRowCount];
			backgroundObjects = new Image[DefaultRowCount];
			for (int i = 0; i < DefaultRowCount; i++)
			{
				GameObject row = new GameObject(name + " " + (i + 1));
				row.transform.SetParent(transform, false);
				backgroundObjects[i] = row.AddComponent<Image>();
				textObjects[i] = new GameObject(row.name + " text").AddComponent<TextMeshProUGUI>();
				textObjects[i].gameObject.name = row.name;
				textObjects[i].transform.SetParent(row.transform, false);
			}
		}
		cursorText = new GameObject(name + " >").AddComponent<TextMeshProUGUI>();
		cursorText.transform.SetParent(transform, false);
	}

	private string Label(string entry)
	{
		return allowMultiLanguage ? LanguageManager.Instance.Translate(entry) : entry;
	}

	/// <summary>
	/// Counts the rows in use and the entries past them after menuStrings changed, keeping the
	/// selection inside the list.
	/// </summary>
	public virtual void UpdateItemCount()
	{
		EnsureRows();
		activeButtons = Mathf.Min(textObjects.Length, menuStrings.Length);
		maxSubMenusSkipped = menuStrings.Length - activeButtons;
		firstMenuIndex = Mathf.Clamp(firstMenuIndex, 0, maxSubMenusSkipped);
		submenuNum = Mathf.Clamp(submenuNum, 0, Mathf.Max(0, activeButtons - 1));
	}

	/// <summary>
	/// Shows the entries from the scroll offset on, the selected row in swapped colours, and
	/// clears the rows past the list.
	/// </summary>
	protected virtual void UpdateItemDisplay()
	{
		EnsureRows();
		for (int i = 0; i < textObjects.Length; i++)
		{
			bool used = i < activeButtons && i + firstMenuIndex < menuStrings.Length;
			textObjects[i].text = used ? Label(menuStrings[i + firstMenuIndex]) : "";
			textObjects[i].color = i == submenuNum ? highlightColor : defaultColor;
			if (i < backgroundObjects.Length && backgroundObjects[i] != null)
			{
				backgroundObjects[i].enabled = used;
				backgroundObjects[i].color = i == submenuNum ? defaultColor : highlightColor;
			}
		}
		if (cursorText != null)
		{
			cursorText.text = selectedEntry != null && activeButtons > 0 ? Label(selectedEntry) : "";
		}
	}

	/// <summary>
	/// Redraws the menu; a menu with rows of its own draws them here.
	/// </summary>
	protected virtual void RefreshItems()
	{
		UpdateItemDisplay();
	}

	public void HighlightSubmenus()
	{
		RefreshItems();
	}

	/// <summary>
	/// Selects the entry at index. With jump it goes to the top row as far as the list scrolls;
	/// otherwise the list scrolls only as far as it takes to show it.
	/// </summary>
	public void SetSubMenu(int index, bool jump = false)
	{
		index = Mathf.Clamp(index, 0, Mathf.Max(0, menuStrings.Length - 1));
		if (jump || index < firstMenuIndex)
		{
			firstMenuIndex = Mathf.Min(index, maxSubMenusSkipped);
		}
		else if (index >= firstMenuIndex + activeButtons)
		{
			firstMenuIndex = index - activeButtons + 1;
		}
		submenuNum = Mathf.Clamp(index - firstMenuIndex, 0, Mathf.Max(0, activeButtons - 1));
		RefreshItems();
	}

	/// <summary>
	/// Down from the last row scrolls while entries are left, and from the last entry goes back
	/// to the first.
	/// </summary>
	public virtual void MoveDown()
	{
		if (activeButtons == 0)
		{
			return;
		}
		if (submenuNum < activeButtons - 1)
		{
			submenuNum++;
		}
		else if (firstMenuIndex < maxSubMenusSkipped)
		{
			firstMenuIndex++;
		}
		else
		{
			submenuNum = 0;
			firstMenuIndex = 0;
		}
		RefreshItems();
	}

	/// <summary>
	/// Up from the first row scrolls back while entries are above, and from the first entry goes
	/// to the last.
	/// </summary>
	public virtual void MoveUp()
	{
		if (activeButtons == 0)
		{
			return;
		}
		if (submenuNum > 0)
		{
			submenuNum--;
		}
		else if (firstMenuIndex > 0)
		{
			firstMenuIndex--;
		}
		else
		{
			submenuNum = activeButtons - 1;
			firstMenuIndex = maxSubMenusSkipped;
		}
		RefreshItems();
	}

	public virtual void MoveLeft()
	{
	}

	public virtual void MoveRight()
	{
	}

	/// <summary>
	/// Green: each menu's select, under the name it gives it.
	/// </summary>
	public virtual void ConfirmSelection()
	{
		HandleChoice();
		OpenSubMenu();
		ActivateSection();
		ApplySelection();
		JoinSelectedServer();
		HandleCancel();
	}

	/// <summary>
	/// Red: each menu's back, under the name it gives it.
	/// </summary>
	public virtual void HandleConfirm()
	{
		Confirm();
		ReturnToPauseMenu();
		ShowSettingsRoot();
		OnBackPressed();
		CloseMenu();
	}

	public virtual void HandleChoice()
	{
	}

	public virtual void OpenSubMenu()
	{
	}

	public virtual void ActivateSection()
	{
	}

	public virtual void ApplySelection()
	{
	}

	public virtual void JoinSelectedServer()
	{
	}

	public virtual void HandleCancel()
	{
	}

	public virtual void Confirm()
	{
	}

	public virtual void ReturnToPauseMenu()
	{
	}

	public virtual void ShowSettingsRoot()
	{
	}

	public virtual void OnBackPressed()
	{
	}

	public virtual void CloseMenu()
	{
	}

	public virtual void CoarseDecrement()
	{
	}

	public virtual void CoarseIncrement()
	{
	}

	public virtual void OnSortPressed()
	{
	}

	public virtual void ReapplySort()
	{
	}

	public virtual void HandleNext()
	{
	}

	public virtual void OpenSelectedSong()
	{
	}

	public virtual void JoinServerDetails()
	{
	}

	public virtual void EnsureListLoaded()
	{
	}

	public virtual void HandleShow()
	{
		gameObject.SetActive(true);
		RefreshItems();
	}

	public virtual void HandleHide()
	{
		HideMenu();
	}

	public virtual void HideMenu()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Closes the menu (with hide) and, unless keepSelection, puts the selection back on the first
	/// entry for its next opening.
	/// </summary>
	public void CleanUpMenu(bool hide, bool keepSelection)
	{
		selectedOption = null;
		if (!keepSelection)
		{
			submenuNum = 0;
			firstMenuIndex = 0;
		}
		if (hide)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Closes the other prompts that are open, so one prompt at a time takes the input.
	/// </summary>
	public void CloseDialogs()
	{
		foreach (ConfirmationMenu prompt in FindObjectsOfType<ConfirmationMenu>())
		{
			if (prompt != this && prompt.menuOpened)
			{
				prompt.CleanUpMenu(true, false);
			}
		}
	}

	/// <summary>
	/// A new set of entries starts on the first one.
	/// </summary>
	public void ResetSelection()
	{
		selectedOption = null;
		submenuNum = 0;
		firstMenuIndex = 0;
	}

	/// <summary>
	/// Builds the rows from menuStrings.
	/// </summary>
	public void ConstructMenu()
	{
		UpdateItemCount();
		RefreshItems();
	}

	protected void ʸʶʹʿʿʽʶʷʳʺʹ(bool hide, bool keepSelection)
	{
		CleanUpMenu(hide, keepSelection);
	}

	/// <summary>
	/// Goes back, as red does.
	/// </summary>
	protected void ʹʸˀʷʺʳʻˀʳˁʸ()
	{
		HandleConfirm();
	}

	/// <summary>
	/// Redraws the menu.
	/// </summary>
	protected void ʲʽʶʾʴʾʹʶʽʴʷ()
	{
		RefreshItems();
	}

	/// <summary>
	/// Takes menuStrings in: counts the rows and redraws.
	/// </summary>
	public virtual void ʾʲʹʿʳˀʲʴʵʷʺ()
	{
		UpdateItemCount();
		RefreshItems();
	}
}
