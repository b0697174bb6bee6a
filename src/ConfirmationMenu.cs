/*
 * Shows a yes/no prompt: ShowDirectPrompt translates the title and button labels, stores the
 * callbacks, then builds and activates the menu. HandleChoice later runs the callback for the
 * selected index and closes the menu.
 */
using UnityEngine;
using TMPro;

public class ConfirmationMenu : BaseMenu
{
	public override void Confirm()
	{
		// Delegates compare by target and method, so this skips NoCallback when it was defaulted
		// to this same Confirm, avoiding endless recursion.
		if (NoCallback != new ConfirmationMenu.ResultCallback(Confirm))
		{
			NoCallback();
		}
		CleanUpMenu(true, false);
	}

	public virtual void ShowDirectPrompt(string messageTitle, string yesString, string noString, ConfirmationMenu.ResultCallback onYes, ConfirmationMenu.ResultCallback onNo, string _messageBody = null)
	{
		CloseDialogs();
		messageTitleText.text = LanguageManager.Instance.Translate(messageTitle);
		if (_messageBody != null)
		{
			messageBodyText.text = _messageBody;
		}
		menuStrings = ((noString != null) ? new string[2] : new string[1]);
		menuStrings[0] = LanguageManager.Instance.Translate(yesString);
		if (noString != null)
		{
			menuStrings[1] = LanguageManager.Instance.Translate(noString);
		}
		// A missing callback falls back to Confirm, which then just closes the menu.
		NoCallback = ((onNo != null) ? onNo : new ConfirmationMenu.ResultCallback(Confirm));
		YesCallback = ((onYes != null) ? onYes : new ConfirmationMenu.ResultCallback(Confirm));
		ResetSelection();
		ConstructMenu();
		gameObject.SetActive(true);
		Canvas.ForceUpdateCanvases();
	}

	public override void HandleChoice()
	{
		string str = messageTitleText.text;
		if (selectedIndex == 0)
		{
			YesCallback();
		}
		else if (selectedIndex == 1)
		{
			NoCallback();
		}
		// If a callback changed the title, for example by opening another prompt, the menu stays
		// open for it.
		if (str == messageTitleText.text)
		{
			CleanUpMenu(true, false);
		}
	}

	public ConfirmationMenu()
	{
	}

	public delegate void ResultCallback();

	protected ConfirmationMenu.ResultCallback YesCallback;

	protected ConfirmationMenu.ResultCallback NoCallback;

	[SerializeField]
	private TextMeshProUGUI messageTitleText;

	[SerializeField]
	private TextMeshProUGUI messageBodyText;
}
