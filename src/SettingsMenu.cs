/*
 * Runs a settings screen with four section submenus plus Credits and Back entries, driven by a
 * selection string from the base class. Update watches that string and, when it changes, hides
 * every section and previews the matching one with activeSprite. ActivateSection enters the chosen
 * section by enabling its component, loads the Credits scene, or returns to the main menu. Awake
 * and OnEnable run the same per-section setup calls, and the button handlers share one inherited
 * call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsMenu : BaseMenu
{
	/// <summary>
	/// Sprite shown on a section while Update previews it; inactiveSprite replaces it once
	/// ActivateSection enters that section.
	/// </summary>
	public Sprite activeSprite;

	public Sprite inactiveSprite;

	[SerializeField]
	private GameObject mainMenu;

	[SerializeField]
	private GeneralSettingsMenu generalMenu;

	[SerializeField]
	private AudioSettingsMenu audioMenu;

	[SerializeField]
	private VideoSettingsMenu videoMenu;

	[SerializeField]
	private GameplaySettingsMenu gameplayMenu;

	/// <summary>
	/// Last selection string that Update acted on; an empty value forces the next Update to redraw.
	/// </summary>
	private string lastSelection = string.Empty;

	/// <summary>
	/// Turns off both the objects and the components, because Update reactivates only the object
	/// and leaves its component disabled.
	/// </summary>
	private void HideAllSections()
	{
		generalMenu.gameObject.SetActive(false);
		audioMenu.gameObject.SetActive(false);
		videoMenu.gameObject.SetActive(false);
		gameplayMenu.gameObject.SetActive(false);
		generalMenu.enabled = false;
		audioMenu.enabled = false;
		videoMenu.enabled = false;
		gameplayMenu.enabled = false;
	}

	public override void ActivateSection()
	{
		// Runs only while this field is null; every branch but Credits clears it again, so Credits
		// or an unmatched string leaves later calls doing nothing.
		if (ʾʺʲʻʺʳʲʲʶʿʳ == null)
		{
			ʾʺʲʻʺʳʲʲʶʿʳ = ʲʿʿʾʽʸʾˀʳʳˀ;
			switch (ʾʺʲʻʺʳʲʲʶʿʳ)
			{
			case "General":
				ʾʺʲʻʺʳʲʲʶʿʳ = null;
				generalMenu.gameObject.SetActive(true);
				generalMenu.enabled = true;
				(generalMenu as GeneralSettingsMenu).ʻˁʽʼʾʺʺʵʹʽʺ.sprite = inactiveSprite;
				// Disabling this menu stops its Update, so previews stop switching while a section
				// has focus.
				base.enabled = false;
				break;
			case "Audio":
				ʾʺʲʻʺʳʲʲʶʿʳ = null;
				audioMenu.gameObject.SetActive(true);
				audioMenu.enabled = true;
				(audioMenu as AudioSettingsMenu).ʻˁʽʼʾʺʺʵʹʽʺ.sprite = inactiveSprite;
				base.enabled = false;
				break;
			case "Video":
				ʾʺʲʻʺʳʲʲʶʿʳ = null;
				videoMenu.gameObject.SetActive(true);
				videoMenu.enabled = true;
				(videoMenu as VideoSettingsMenu).ʻˁʽʼʾʺʺʵʹʽʺ.sprite = inactiveSprite;
				base.enabled = false;
				break;
			case "Gameplay":
				ʾʺʲʻʺʳʲʲʶʿʳ = null;
				gameplayMenu.gameObject.SetActive(true);
				gameplayMenu.enabled = true;
				(gameplayMenu as GameplaySettingsMenu).ʻˁʽʼʾʺʺʵʹʽʺ.sprite = inactiveSprite;
				base.enabled = false;
				break;
			case "Credits":
				GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʹʻʾʶʾˀʵʹʹʸʸ(false);
				SceneManager.LoadScene("Credits");
				break;
			case "Back":
				ʾʺʲʻʺʳʲʲʶʿʳ = null;
				mainMenu.SetActive(true);
				base.gameObject.SetActive(false);
				break;
			}
		}
	}

	/// <summary>
	/// All five button handlers below make the same inherited call.
	/// </summary>
	public void OnBackPressed()
	{
		ʹʸˀʷʺʳʻˀʳˁʸ();
	}

	public void OnCancelPressed()
	{
		ʹʸˀʷʺʳʻˀʳˁʸ();
	}

	private void Awake()
	{
		(videoMenu as VideoSettingsMenu).ʴʿʶʳʷʺʹʹʽʽʴ();
		(generalMenu as GeneralSettingsMenu).ʺʴʼʺʷʷʷʾʷˁˀ("");
		(audioMenu as AudioSettingsMenu).ʺʴʼʺʷʷʷʾʷˁˀ("");
		(videoMenu as VideoSettingsMenu).ʺʴʼʺʷʷʷʾʷˁˀ("");
		(gameplayMenu as GameplaySettingsMenu).ʺʴʼʺʷʷʷʾʷˁˀ("");
		generalMenu.ʾʲʹʿʳˀʲʴʵʷʺ();
		audioMenu.ʾʲʹʿʳˀʲʴʵʷʺ();
		videoMenu.ʾʲʹʿʳˀʲʴʵʷʺ();
		gameplayMenu.ʾʲʹʿʳˀʲʴʵʷʺ();
	}

	/// <summary>
	/// Repeats Awake's per-section calls, but not the video-only first call, each time the menu
	/// opens.
	/// </summary>
	protected override void OnEnable()
	{
		lastSelection = string.Empty;
		(generalMenu as GeneralSettingsMenu).ʺʴʼʺʷʷʷʾʷˁˀ("");
		(audioMenu as AudioSettingsMenu).ʺʴʼʺʷʷʷʾʷˁˀ("");
		(videoMenu as VideoSettingsMenu).ʺʴʼʺʷʷʷʾʷˁˀ("");
		(gameplayMenu as GameplaySettingsMenu).ʺʴʼʺʷʷʷʾʷˁˀ("");
		generalMenu.ʾʲʹʿʳˀʲʴʵʷʺ();
		audioMenu.ʾʲʹʿʳˀʲʴʵʷʺ();
		videoMenu.ʾʲʹʿʳˀʲʴʵʷʺ();
		gameplayMenu.ʾʲʹʿʳˀʲʴʵʷʺ();
		base.OnEnable();
		// With lastSelection cleared, a selection of "Audio" differs from "", so the next Update
		// shows the audio section.
		HideAllSections();
	}

	public override void ShowSettingsRoot()
	{
		// The main menu is reactivated here before the base class handles the rest.
		ʸʶʹʿʿʽʶʷʳʺʹ(true, false);
		mainMenu.SetActive(true);
		ʲʽʶʾʴʾʹʶʽʴʷ();
		GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʹʻʾʶʾˀʵʹʹʸʸ(false);
		base.ShowSettingsRoot();
	}

	public void OnDoneClicked()
	{
		ʹʸˀʷʺʳʻˀʳˁʸ();
	}

	public void OnExitClicked()
	{
		ʹʸˀʷʺʳʻˀʳˁʸ();
	}

	protected override void Update()
	{
		// Comparing first keeps the hide-and-show work to frames where the selection changed.
		if (lastSelection != ʲʿʿʾʽʸʾˀʳʳˀ)
		{
			lastSelection = ʲʿʿʾʽʸʾˀʳʳˀ;
			HideAllSections();
			switch (ʲʿʿʾʽʸʾˀʳʳˀ)
			{
			case "General":
				ʾʺʲʻʺʳʲʲʶʿʳ = null;
				generalMenu.gameObject.SetActive(true);
				(generalMenu as GeneralSettingsMenu).ʻˁʽʼʾʺʺʵʹʽʺ.sprite = activeSprite;
				break;
			case "Audio":
				ʾʺʲʻʺʳʲʲʶʿʳ = null;
				audioMenu.gameObject.SetActive(true);
				(audioMenu as AudioSettingsMenu).ʻˁʽʼʾʺʺʵʹʽʺ.sprite = activeSprite;
				break;
			case "Video":
				ʾʺʲʻʺʳʲʲʶʿʳ = null;
				videoMenu.gameObject.SetActive(true);
				(videoMenu as VideoSettingsMenu).ʻˁʽʼʾʺʺʵʹʽʺ.sprite = activeSprite;
				break;
			case "Gameplay":
				ʾʺʲʻʺʳʲʲʶʿʳ = null;
				gameplayMenu.gameObject.SetActive(true);
				(gameplayMenu as GameplaySettingsMenu).ʻˁʽʼʾʺʺʵʹʽʺ.sprite = activeSprite;
				break;
			// Back leaves every section hidden and shows nothing.
			case "Back":
				ʾʺʲʻʺʳʲʲʶʿʳ = null;
				break;
			}
		}
		base.Update();
	}

	public void OnCloseClicked()
	{
		ʹʸˀʷʺʳʻˀʳˁʸ();
	}
}
