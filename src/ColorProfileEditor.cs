using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StrikeCore;

/// <summary>
/// The colour theme editor: one row a colour of the chosen theme, each changed to another of the
/// theme's colours; leaving writes the theme's file, hands the theme to the views and goes back to
/// the menu that opened it.
/// </summary>
public class ColorProfileEditor : SettingsTabMenu
{
	private static ColorProfileEditor openEditor;

	private BaseMenu opener;

	public static bool IsPanelOpen()
	{
		return openEditor != null && openEditor.menuOpened;
	}

	public void Open(BaseMenu menu)
	{
		opener = menu;
		ColorManager colors = GlobalVariables.Instance.colorManager;
		ColorSettings theme = colors.FindColorSettings(GameSettings.ColorTheme.CurrentValue) ?? colors.FindColorSettings(colors.DefaultName);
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

	protected override void LeaveTab()
	{
		GlobalVariables.Instance.ApplyColorTheme();
		gameObject.SetActive(false);
		opener.enabled = true;
	}
}
