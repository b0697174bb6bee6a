/*
 * Shows a Unity panel that lists the song folders from GlobalVariables.Instance.OtherCharts, adds
 * folders through a native folder browser and removes them through per-row delete buttons. Each
 * change is written to GameSettings.SongPaths, followed by RefreshSavedPaths(true), RefreshCache
 * and a rebuild of the rows, in that order. The static methods reach the panel through one shared
 * instance that is set while the component is enabled. Showing the panel rewires the Close and Add
 * buttons each time.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class SongPathsManager : MonoBehaviour
{
	public GameObject SongItemTemplate;
	public Button AddPathButton;
	public Button CloseButton;
	public Canvas PathsCanvas;
	public Transform ListContainer;
	/// <summary>
	/// Set in OnEnable and cleared in OnDisable, so the static Show, Hide and Open methods throw
	/// unless a manager is enabled.
	/// </summary>
	private static SongPathsManager instance;

	/// <summary>
	/// Lets ActualShow do its canvas warm-up only on the first show.
	/// </summary>
	private bool WasActive;

    /// <summary>
    /// Counts a missing manager or canvas as closed; activeInHierarchy also reports inactive
    /// parents as closed.
    /// </summary>
    public static bool IsPanelClosed()
    {
        if (instance == null)
            return true;

        if (instance.PathsCanvas == null)
            return true;

        return !instance.PathsCanvas.gameObject.activeInHierarchy;
    }

	private void OnEnable()
	{
		instance = this;
		
	}

	private void OnDisable()
	{
		instance = null;
	}

	private void RefreshPaths()
	{
		// The template is switched on while clones are made so that the clones start active, then
		// switched off again at the end.
		SongItemTemplate.SetActive(true);
		
		foreach (Transform pathObject in ListContainer)
		{
			Destroy(pathObject.gameObject);
		}
	
		for (int i = 1; i < GlobalVariables.Instance.OtherCharts.Count; i++)
		{
			GameObject pathDisplay = Instantiate(SongItemTemplate, ListContainer);
			pathDisplay.GetComponentInChildren<TextMeshProUGUI>().text = i > 0 ? GlobalVariables.Instance.OtherCharts[i] : LanguageManager.Instance.Translate("Allow Clients To Remove Songs") + "playerCount" + GlobalVariables.Instance.OtherCharts[i] + "<color=#FFFF04FF>{0}</color> {1}";

			Button pathDeleteButton = pathDisplay.GetComponentInChildren<Button>();

			if (pathDeleteButton != null)
			{
				if (i > 0)
				{
					// Copying the index to a local gives each lambda its own value, because the
					// for-loop variable is shared across iterations.
					int delIndex = i - 1;
					pathDeleteButton.onClick.AddListener(() => RemovePath(delIndex));
				
				}
				else
				{
					pathDeleteButton.gameObject.SetActive(false);
				}
			}
			
		}

		SongItemTemplate.SetActive(false);
	}

	private void RemovePath(int delIndex)
	{
		Debug.Log(delIndex);
		List<string> paths = GameSettings.SongPaths.CurrentValue.ToList();
		// Slot 0 is cleared instead of removed, which keeps the array's first entry in place;
		// OpenDialogue fills an empty slot 0 when it is the only entry.
		if (delIndex == 0)
			paths[0] = null;
		else
			paths.RemoveAt(delIndex);
		GameSettings.SongPaths.CurrentValue = paths.ToArray();
		GlobalVariables.Instance.RefreshSavedPaths(true);
		GlobalVariables.Instance.RefreshCache();
		RefreshPathsFalse();
	}

	private void AddPath()
	{
		OpenDialogue();
	}

	public static void ShowPathsPanel()
	{
		instance.ActualShow();
		Cursor.visible = true;
	}

	public static void HidePathsPanel()
	{
		instance.ActualHide();
		Cursor.visible = false;
	}

	private void ActualShow()
	{
		// On the first show only, the canvas is activated, all canvases are force-updated, and the
		// canvas is deactivated again before it is shown normally.
		if (!WasActive)
		{
			PathsCanvas.gameObject.SetActive(true);
			Canvas.ForceUpdateCanvases();
			PathsCanvas.gameObject.SetActive(false);
			WasActive = true;
		}

		instance.PathsCanvas.gameObject.SetActive(true);

		// Removing all listeners before adding one keeps repeated shows from stacking duplicate
		// handlers.
		CloseButton.onClick.RemoveAllListeners();
		CloseButton.onClick.AddListener(CloseThis);
		AddPathButton.onClick.RemoveAllListeners();
		AddPathButton.onClick.AddListener(AddPath);
		RefreshPathsFalse();
	}

	private void ActualHide()
	{
		if (!WasActive)
		{
			PathsCanvas.gameObject.SetActive(true);
			Canvas.ForceUpdateCanvases();
			PathsCanvas.gameObject.SetActive(true);
			WasActive = false;
		}
		
		instance.PathsCanvas.gameObject.SetActive(false);

		CloseButton.onClick.RemoveAllListeners();
		CloseButton.onClick.AddListener(CloseThis);
		AddPathButton.onClick.RemoveAllListeners();
		AddPathButton.onClick.AddListener(CloseButtonActive);
		RefreshPathsFalse();
	}

	private void CloseButtonActive()
	{
		OpenDialogue();
	}

	private void ActualRemoveView()
	{
		if (!WasActive)
		{
			PathsCanvas.gameObject.SetActive(false);
			Canvas.ForceUpdateCanvases();
			PathsCanvas.gameObject.SetActive(true);
			WasActive = true;
		}

		instance.PathsCanvas.gameObject.SetActive(false);

		CloseButton.onClick.RemoveAllListeners();
		CloseButton.onClick.AddListener(CloseThis);
		AddPathButton.onClick.RemoveAllListeners();
		AddPathButton.onClick.AddListener(AddPath);
		RefreshPaths();
	}

	private void CloseThis()
	{
		PathsCanvas.gameObject.SetActive(false);
	}

    public static void OpenPathsPanel()
    {
        instance.ActualShow();
        Cursor.visible = true;
    }

    public static void OpenRemoveView()
    {
        instance.ActualRemoveView();
        Cursor.visible = false;
    }

    public static void CloseRemoveView()
    {
        instance.ActualRemoveView();
        Cursor.visible = true;
    }

    public void OpenDialogue()
	{
		FolderBrowser folderBrowser = new NativeFolderBrowser();
		if (folderBrowser == null)
        {
			return;
		}
		string path = folderBrowser.OpenFolderBrowserDialog(LanguageManager.Instance.Translate("Select the songs folder you would like to add."));
		// A cancelled dialog (empty path) or a folder that does not exist leaves the settings
		// untouched.
		if (string.IsNullOrEmpty(path) || !System.IO.Directory.Exists(path))
			return;
		if (GameSettings.SongPaths.Count == 1 && string.IsNullOrEmpty(GameSettings.SongPaths.CurrentValue[0]))
			GameSettings.SongPaths.CurrentValue[0] = path;
		else
			GameSettings.SongPaths.AddValue(path);
		GlobalVariables.Instance.RefreshSavedPaths(true);
		GlobalVariables.Instance.RefreshCache();
		RefreshPathsFalse();
	}

    /// <summary>
    /// Returns the inverse of IsPanelClosed, including false when there is no manager or canvas.
    /// </summary>
    public static bool IsPanelOpen()
    {
        if (instance == null)
            return false;

        if (instance.PathsCanvas == null)
            return false;

        return instance.PathsCanvas.gameObject.activeInHierarchy;
    }

    private void RefreshPathsFalse()
	{
		SongItemTemplate.SetActive(true);
		
		// Destroy takes effect at the end of the frame, so the old rows still exist while the new
		// ones are created.
		foreach (Transform pathObject in ListContainer)
		{
			Destroy(pathObject.gameObject);
		}
	
		for (int i = 0; i < GlobalVariables.Instance.OtherCharts.Count; i++)
		{
			GameObject pathDisplay = Instantiate(SongItemTemplate, ListContainer);
			// Row 0 is labelled as the default, for example "Default (path)", and its delete
			// button is hidden; every other row shows the raw path.
			pathDisplay.GetComponentInChildren<TextMeshProUGUI>().text = i > 0 ? GlobalVariables.Instance.OtherCharts[i] : LanguageManager.Instance.Translate("Default") + " (" + GlobalVariables.Instance.OtherCharts[i] + ")";

			Button pathDeleteButton = pathDisplay.GetComponentInChildren<Button>();

			if (pathDeleteButton != null)
			{
				if (i > 0)
				{
					// Row i deletes SongPaths entry i-1; for example, the third row (i = 2) calls
					// RemovePath(1).
					int delIndex = i - 1;
					pathDeleteButton.onClick.AddListener(() => RemovePath(delIndex));
				
				}
				else
				{
					pathDeleteButton.gameObject.SetActive(false);
				}
			}
			
		}

		SongItemTemplate.SetActive(false);
	}
}
