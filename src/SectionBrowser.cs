/*
 * Drives a Unity list menu that switches between several modes: a two-entry "Sort Options"/"Filter
 * Options" chooser, the sort-order names, a filter list with select-all and clear rows, and the
 * library's sections for jumping. Three flags pick the mode, and when all three are false the menu
 * lists sections. The public open methods set those flags, fill menuStrings, recount rows, place
 * the cursor, redraw the canvas and toggle the GameObject. ConfirmSelection, UpdateItemCount and
 * UpdateItemDisplay branch on the flags. Results go back to songSelect: a sort order on Back,
 * filter toggles, or a jump position.
 */
using System.Collections.Generic;
using UnityEngine;

public class SectionBrowser : BaseMenu
{
	[SerializeField]
	private SongSelect songSelect;

	private bool isFilterMenu;

	private bool isFav5Menu;

	private bool isSortMenu;

	private bool smallerSize;

	/// <summary>
	/// Static and shared: the open methods that use it put this same array into menuStrings. In
	/// sort mode, index 0 opens the sort-order names and index 1 opens the filter list.
	/// </summary>
	private static string[] sortFilterMenuList = new string[2] { "Sort Options", "Filter Options" };

	/// <summary>
	/// Hands the entry under the cursor to songSelect as the sort order before hiding. This fits
	/// the list set up by OpenMainMenu, where the entries are SortOrderNames.
	/// </summary>
	private void Back()
	{
		songSelect.ApplySortOrder(selectedEntry);
		gameObject.SetActive(value: false);
	}

	public void ShowSectionBrowser(bool smallerSize)
	{
		isSortMenu = true;
		isFav5Menu = false;
		isFilterMenu = false;
		this.smallerSize = smallerSize;
		BuildBaseMenuStrings();
		allowMultiLanguage = true;
		UpdateItemCount();
		SetSubMenu(1, false);
		HighlightSubmenus();
		Canvas.ForceUpdateCanvases();
		gameObject.SetActive(value: true);
	}

	public void CloseDetailView(bool smallerSize)
	{
		isSortMenu = false;
		isFav5Menu = false;
		isFilterMenu = true;
		this.smallerSize = smallerSize;
		BuildBaseMenuStrings();
		allowMultiLanguage = true;
		UpdateItemCount();
		SetSubMenu(0, true);
		HighlightSubmenus();
		Canvas.ForceUpdateCanvases();
		gameObject.SetActive(value: false);
	}

	public void OpenOptionsMenu(bool smallerSize)
	{
		isSortMenu = false;
		isFav5Menu = true;
		isFilterMenu = false;
		this.smallerSize = smallerSize;
		BuildSortMenuStrings();
		allowMultiLanguage = false;
		UpdateItemCount();
		SetSubMenu(0, true);
		HighlightSubmenus();
		Canvas.ForceUpdateCanvases();
		gameObject.SetActive(value: true);
	}

	/// <summary>
	/// Rebuilds and redraws in place, leaving the mode flags, the cursor and the active state
	/// unchanged.
	/// </summary>
	public void RefreshSortMenu()
	{
		BuildSortMenuStrings();
		UpdateItemCount();
		UpdateItemDisplay();
	}

	/// <summary>
	/// The flags are tested in the order sort, filter, fav5. If several are set, the first true one
	/// decides what happens.
	/// </summary>
	public override void ConfirmSelection()
	{
		if (isSortMenu)
		{
			if (selectedIndex == 0)
			{
				OpenMainMenu(smallerSize);
				return;
			}
			OpenOptionsMenu(smallerSize);
			return;
		}
		if (isFilterMenu)
		{
			Back();
			return;
		}
		if (isFav5Menu)
		{
			if (selectedIndex == 0)
			{
				songSelect.SelectAllEntries();
				return;
			}
			if (selectedIndex == 1)
			{
				songSelect.ClearAllEntries();
				return;
			}
			ToggleFilterEntry();
			return;
		}
		JumpToSection();
	}

	private void ToggleFilterEntry()
	{
		// An entry that is already active is switched off; otherwise it is switched on.
		if (SongLibrary.IsEntryActive(selectedEntry))
		{
			songSelect.DisableFilterEntry(selectedEntry);
		}
		else
		{
			songSelect.EnableFilterEntry(selectedEntry);
		}
		UpdateItemDisplay();
	}

	public void OpenSectionAt(int index, bool smallerSize)
	{
		isSortMenu = false;
		isFilterMenu = false;
		isFav5Menu = false;
		this.smallerSize = smallerSize;
		allowMultiLanguage = false;
		UpdateItemCount();
		SetSubMenu(index, true);
		HighlightSubmenus();
		Canvas.ForceUpdateCanvases();
		gameObject.SetActive(value: true);
	}

	public void RefreshDefaultMenu()
	{
		BuildBaseMenuStrings();
		UpdateItemCount();
		UpdateItemDisplay();
	}

	/// <summary>
	/// Copies BaseMenuItems, then inserts any extras not already in the list starting at index 6,
	/// keeping their order. For example, with 8 base items and extras X and Y, X goes to 6 and Y to
	/// 7, and the old items 6 and 7 move to 8 and 9. An extra listed twice is inserted once because
	/// Contains sees the growing list. List.Insert throws if BaseMenuItems has fewer than 6 items.
	/// </summary>
	public void BuildBaseMenuStrings()
	{
		List<string> list = new List<string>(SongLibrary.BaseMenuItems);
		int num = 6;
		foreach (string extraMenuItem in SongLibrary.ExtraMenuItems)
		{
			if (!list.Contains(extraMenuItem))
			{
				list.Insert(num, extraMenuItem);
				num++;
			}
		}
		menuStrings = list.ToArray();
	}

	public override void HandleCancel()
	{
		// Cancel only acts in filter mode on the full-size layout, where it commits the sort order
		// through Back.
		if (!isFilterMenu || smallerSize)
		{
			return;
		}
		Back();
	}

	public void OpenSortMenu(bool smallerSize)
	{
		isSortMenu = false;
		isFav5Menu = false;
		isFilterMenu = false;
		this.smallerSize = smallerSize;
		BuildSortMenuStrings();
		allowMultiLanguage = true;
		UpdateItemCount();
		SetSubMenu(1, true);
		HighlightSubmenus();
		Canvas.ForceUpdateCanvases();
		gameObject.SetActive(value: false);
	}

	public void RefreshSongsMenu()
	{
		BuildBaseMenuStrings();
		UpdateItemCount();
		UpdateItemDisplay();
	}

	public void ShowOptionsMenu(bool smallerSize)
	{
		isSortMenu = true;
		isFilterMenu = false;
		isFav5Menu = false;
		this.smallerSize = smallerSize;
		menuStrings = sortFilterMenuList;
		allowMultiLanguage = true;
		UpdateItemCount();
		SetSubMenu(0, true);
		HighlightSubmenus();
		Canvas.ForceUpdateCanvases();
		gameObject.SetActive(value: true);
	}

	public void ReloadSortMenu()
	{
		BuildSortMenuStrings();
		UpdateItemCount();
		UpdateItemDisplay();
	}

	protected override void UpdateItemDisplay()
	{
		// In these modes the base drawing is used, then every background is turned on. The
		// combined "Artist - Album" label is translated one word at a time, since the whole string
		// is not looked up.
		if (isFilterMenu || isSortMenu)
		{
			base.UpdateItemDisplay();
			for (int i = 0; i < backgroundObjects.Length; i++)
			{
				backgroundObjects[i].enabled = true;
			}
			for (int j = 0; j < textObjects.Length; j++)
			{
				if (textObjects[j].text == "Artist - Album")
				{
					textObjects[j].text = LanguageManager.Instance.Translate("Artist") + " - " + LanguageManager.Instance.Translate("Album");
				}
			}
			return;
		}
		if (isFav5Menu)
		{
			base.UpdateItemDisplay();
			for (int k = 0; k < backgroundObjects.Length; k++)
			{
				backgroundObjects[k].enabled = true;
			}
			for (int l = 0; l < textObjects.Length; l++)
			{
				// Only labels listed in LocalizableLabels are translated. This happens before the
				// IsEntryActive check below, so that check sees the translated text.
				if (textObjects[l] != null && SongLibrary.LocalizableLabels.Contains(textObjects[l].text))
				{
					textObjects[l].text = LanguageManager.Instance.Translate(textObjects[l].text);
				}
				// Active entries other than the one under the cursor get the highlight colour at
				// 0.75 alpha, so they stay marked when the cursor is elsewhere.
				if (l != submenuNum && textObjects[l] != null && SongLibrary.IsEntryActive(textObjects[l].text))
				{
					Color color = highlightColor;
					color.a = 0.75f;
					backgroundObjects[l].enabled = true;
					backgroundObjects[l].color = color;
				}
			}
			return;
		}
		// Section mode draws rows itself from SongLibrary.Sections, offset by firstMenuIndex for
		// scrolling. Rows at or past activeButtons are blanked and hidden.
		for (int m = 0; m < textObjects.Length; m++)
		{
			if (m >= activeButtons)
			{
				textObjects[m].text = "";
				backgroundObjects[m].enabled = false;
				continue;
			}
			textObjects[m].text = SongLibrary.Sections[m + firstMenuIndex].Path.ToUpperInvariant();
			backgroundObjects[m].enabled = true;
			Color opaqueDefault = defaultColor;
			opaqueDefault.a = 1f;
			Color opaqueHighlight = highlightColor;
			opaqueHighlight.a = 1f;
			// The selected row gets the default background with opaque highlight text. Other rows
			// get the highlight background with opaque default text.
			if (m == submenuNum)
			{
				if (backgroundObjects != null && backgroundObjects.Length != 0 && backgroundObjects[m] != null)
				{
					backgroundObjects[m].color = defaultColor;
				}
				if (textObjects[m] != null)
				{
					textObjects[m].color = opaqueHighlight;
				}
			}
			else
			{
				if (backgroundObjects != null && backgroundObjects.Length != 0 && backgroundObjects[m] != null)
				{
					backgroundObjects[m].color = highlightColor;
				}
				if (textObjects[m] != null)
				{
					textObjects[m].color = opaqueDefault;
				}
			}
		}
	}

	/// <summary>
	/// Same merge as BuildBaseMenuStrings, but extras go to the front. With extras X and Y, the
	/// list starts X, Y, then the base items.
	/// </summary>
	public void BuildFilterMenuStrings()
	{
		List<string> list = new List<string>(SongLibrary.BaseMenuItems);
		int num = 0;
		foreach (string extraMenuItem in SongLibrary.ExtraMenuItems)
		{
			if (!list.Contains(extraMenuItem))
			{
				list.Insert(num, extraMenuItem);
				num++;
			}
		}
		menuStrings = list.ToArray();
	}

	public void RefreshFilterMenu()
	{
		BuildFilterMenuStrings();
		UpdateItemCount();
		UpdateItemDisplay();
	}

	public override void UpdateItemCount()
	{
		// Only section mode counts rows itself. The other modes rely on the base count over
		// menuStrings.
		if (isFilterMenu || isFav5Menu || isSortMenu)
		{
			base.UpdateItemCount();
			return;
		}
		// Visible rows are the smaller of the text slot count and the section count, and
		// maxSubMenusSkipped is the overflow. For example, 8 slots and 20 sections give 8 rows and
		// 12 skippable. With 8 slots and 5 sections, it is 5 rows and 0 skippable.
		activeButtons = textObjects.Length;
		if (SongLibrary.Sections.Count > activeButtons)
		{
			maxSubMenusSkipped = SongLibrary.Sections.Count - activeButtons;
		}
		else
		{
			activeButtons = SongLibrary.Sections.Count;
			maxSubMenusSkipped = 0;
		}
	}

	public void OpenOptionAt(int index, bool smallerSize)
	{
		isSortMenu = false;
		isFilterMenu = true;
		isFav5Menu = true;
		this.smallerSize = smallerSize;
		allowMultiLanguage = true;
		UpdateItemCount();
		SetSubMenu(index, true);
		HighlightSubmenus();
		Canvas.ForceUpdateCanvases();
		gameObject.SetActive(value: true);
	}

	/// <summary>
	/// Same merge as BuildBaseMenuStrings with extras inserted from index 2, so BaseMenuItems must
	/// hold at least 2 items.
	/// </summary>
	public void BuildSortMenuStrings()
	{
		List<string> list = new List<string>(SongLibrary.BaseMenuItems);
		int num = 2;
		foreach (string extraMenuItem in SongLibrary.ExtraMenuItems)
		{
			if (!list.Contains(extraMenuItem))
			{
				list.Insert(num, extraMenuItem);
				num++;
			}
		}
		menuStrings = list.ToArray();
	}

	public void OpenSongAt(int index, bool smallerSize)
	{
		isSortMenu = true;
		isFilterMenu = true;
		isFav5Menu = true;
		this.smallerSize = smallerSize;
		allowMultiLanguage = true;
		UpdateItemCount();
		SetSubMenu(index, false);
		HighlightSubmenus();
		Canvas.ForceUpdateCanvases();
		gameObject.SetActive(value: true);
	}

	// Back closes the list.
	public override void CloseMenu()
	{
		HandleHide();
	}

	public override void HideMenu()
	{
		gameObject.SetActive(value: false);
	}

	public void OpenMainMenu(bool smallerSize)
	{
		isSortMenu = false;
		isFilterMenu = true;
		isFav5Menu = false;
		this.smallerSize = smallerSize;
		// The cursor starts on the current sort order. Confirming in this filter mode runs Back,
		// which applies the chosen entry.
		menuStrings = SongLibrary.SortOrderNames;
		allowMultiLanguage = true;
		UpdateItemCount();
		SetSubMenu(SongLibrary.SortOrderIndex);
		HighlightSubmenus();
		Canvas.ForceUpdateCanvases();
		gameObject.SetActive(value: true);
	}

	public override void HandleShow()
	{
		// In section mode with selection disabled, showing does nothing. In any other mode, the
		// base show runs.
		if (!SongLibrary.IsSelectionEnabled && !isSortMenu && !isFilterMenu && !isFav5Menu)
		{
			return;
		}
		base.HandleShow();
	}

	public void OpenFilterAt(int index, bool smallerSize)
	{
		isSortMenu = false;
		isFilterMenu = false;
		isFav5Menu = true;
		this.smallerSize = smallerSize;
		allowMultiLanguage = true;
		UpdateItemCount();
		SetSubMenu(index, true);
		HighlightSubmenus();
		Canvas.ForceUpdateCanvases();
		gameObject.SetActive(value: true);
	}

	private void JumpToSection()
	{
		// When selection is disabled, no jump is made, but the menu still hides.
		if (SongLibrary.IsSelectionEnabled)
		{
			// selectedIndex counts the sections scrolled past too, as the shown rows do.
			SongFolder songFolder = SongLibrary.Sections[selectedIndex];
			// Collapsed folders jump to BaseOffset itself, others to the entry after it.
			songSelect.SetSubMenu(songFolder.IsCollapsed ? songFolder.BaseOffset : songFolder.BaseOffset + 1, true);
		}
		gameObject.SetActive(value: false);
	}

	public override void HandleNext()
	{
		// Next only jumps from sections when not in filter mode and not on the smaller layout.
		if (isFilterMenu || smallerSize)
		{
			return;
		}
		JumpToSection();
	}

	public override void HandleHide()
	{
		// Mirrors HandleShow: in section mode with selection disabled, the hide request is
		// ignored.
		if (!SongLibrary.IsSelectionEnabled && !isSortMenu && !isFilterMenu && !isFav5Menu)
		{
			return;
		}
		base.HandleHide();
	}

	public void OpenFilterOptions(bool smallerSize)
	{
		isSortMenu = false;
		isFilterMenu = false;
		isFav5Menu = true;
		this.smallerSize = smallerSize;
		menuStrings = sortFilterMenuList;
		allowMultiLanguage = true;
		UpdateItemCount();
		SetSubMenu(1, true);
		HighlightSubmenus();
		Canvas.ForceUpdateCanvases();
		gameObject.SetActive(value: false);
	}

	public void OpenSortOptions(bool smallerSize)
	{
		isSortMenu = false;
		isFilterMenu = true;
		isFav5Menu = true;
		this.smallerSize = smallerSize;
		menuStrings = sortFilterMenuList;
		allowMultiLanguage = true;
		UpdateItemCount();
		SetSubMenu(1, false);
		HighlightSubmenus();
		Canvas.ForceUpdateCanvases();
		gameObject.SetActive(value: false);
	}
}
