using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StrikeCore;
using UnityEngine;

/// <summary>
/// The colour theme editor: one row a colour of the chosen theme, each changed to another of the
/// theme's colours, or to a colour whose six hex digits are typed (checked by HexValidator);
/// leaving writes the theme's file, hands the theme to the views and goes back to the menu that
/// opened it.
/// </summary>
public class ColorProfileEditor : SettingsTabMenu
{
	private static ColorProfileEditor openEditor;

	private BaseMenu opener;

	[SerializeField] private HexValidator hexValidator;

	private ColorSettings theme;

	// The hex digits typed so far for the colour being changed.
	private string typed = "";

	public static bool IsPanelOpen()
	{
		return openEditor != null && openEditor.menuOpened;
	}

	public void Open(BaseMenu menu)
	{
		opener = menu;
		ColorManager colors = GlobalVariables.Instance.colorManager;
		typed = "";
		theme = colors.FindColorSettings(GameSettings.ColorTheme.CurrentValue) ?? colors.FindColorSettings(colors.DefaultName);
		List<FieldInfo> fields = typeof(ColorSettings).GetFields(BindingFlags.Instance | BindingFlags.Public)
			.Where(field => field.GetValue(theme) is ColorGameSetting).ToList();
		List<string> palette = fields.Select(field => ((ColorGameSetting)field.GetValue(theme)).CurrentValue).Distinct().ToList();
		ClearRows();
		foreach (FieldInfo field in fields)
		{
			AddRow(field.Name, (ColorGameSetting)field.GetValue(theme), () => palette);
		}
		allowMultiLanguage = false;
		openEditor = this;
		gameObject.SetActive(true);
		enabled = true;
		ʾʲʹʿʳˀʲʴʵʷʺ();
	}

	// While a colour is being changed, each typed character goes to HexValidator, and six digits make
	// the colour; while digits are pending the menu keys do nothing (a digit is a fret key too), and
	// backspace takes the last one back.
	protected override void Update()
	{
		bool took = false;
		foreach (char c in selectedOption == null || inputLocked ? "" : Input.inputString)
		{
			int pos = typed.Length;
			if (c == '\b' && pos > 0)
			{
				typed = typed.Substring(0, pos - 1);
			}
			else if (c != '\b' && c != '\n' && hexValidator.Validate(ref typed, ref pos, c) == 0)
			{
				Debug.LogWarning("Not a hex colour digit: " + c);
			}
			took |= c != '\b' && c != '\n' || pos > 0;
		}
		if (typed.Length == 6)
		{
			((ColorGameSetting)typeof(ColorSettings).GetField(selectedOption).GetValue(theme)).CurrentValue = typed;
			typed = "";
			RefreshItems();
		}
		if (!took && typed.Length == 0)
		{
			base.Update();
		}
	}

	protected override void LeaveTab()
	{
		GlobalVariables.Instance.ApplyColorTheme();
		gameObject.SetActive(false);
		opener.enabled = true;
	}
}
