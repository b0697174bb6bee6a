using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StrikeCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A tab of the settings screen: one row a setting of GameSettings, showing its value. Green
/// takes the highlighted setting to change with left and right (yellow and blue by ten), green or
/// red puts it down; red then leaves the tab, writing the changed settings to their file, and
/// gives the input back to the settings screen.
/// </summary>
public abstract class SettingsTabMenu : BaseMenu
{
	/// <summary>
	/// The tab's header image.
	/// </summary>
	public Image ʻˁʽʼʾʺʺʵʹʽʺ;

	private readonly List<KeyValuePair<string, IGameSetting>> rows = new List<KeyValuePair<string, IGameSetting>>();

	private readonly Dictionary<IGameSetting, Func<List<string>>> choices = new Dictionary<IGameSetting, Func<List<string>>>();

	private readonly Dictionary<IGameSetting, Action> changed = new Dictionary<IGameSetting, Action>();

	private readonly Dictionary<string, string> sceneRows = new Dictionary<string, string>();

	protected void AddRow(string label, IGameSetting setting, Func<List<string>> settingChoices = null, Action onChange = null)
	{
		rows.Add(new KeyValuePair<string, IGameSetting>(label, setting));
		if (settingChoices != null)
		{
			choices[setting] = settingChoices;
		}
		if (onChange != null)
		{
			changed[setting] = onChange;
		}
	}

	/// <summary>
	/// A row that opens a scene (the latency calibration) in place of changing a setting; with no
	/// scene, the tab's own HandleChoice opens what the row names.
	/// </summary>
	protected void AddSceneRow(string label, string scene)
	{
		rows.Add(new KeyValuePair<string, IGameSetting>(label, null));
		sceneRows[label] = scene;
	}

	protected void ClearRows()
	{
		rows.Clear();
		sceneRows.Clear();
		choices.Clear();
		changed.Clear();
	}

	/// <summary>
	/// Takes the named entry to change ("" puts the one being changed down).
	/// </summary>
	public void ʺʴʼʺʷʷʷʾʷˁˀ(string entry)
	{
		selectedOption = string.IsNullOrEmpty(entry) ? null : entry;
		RefreshItems();
	}

	public override void ʾʲʹʿʳˀʲʴʵʷʺ()
	{
		menuStrings = rows.Select(row => row.Key).ToArray();
		base.ʾʲʹʿʳˀʲʴʵʷʺ();
	}

	private IGameSetting Setting(string label)
	{
		return rows.Find(row => row.Key == label).Value;
	}

	public override void HandleChoice()
	{
		if (selectedOption == null && sceneRows.TryGetValue(selectedEntry, out string scene))
		{
			Settings.Commit(false);
			SceneManager.LoadScene(scene);
			return;
		}
		string putDown = selectedOption;
		ʺʴʼʺʷʷʷʾʷˁˀ(selectedOption == null ? selectedEntry : "");
		if (putDown != null)
		{
			OnChosen(putDown);
		}
	}

	/// <summary>
	/// Green put down the named entry after changing it.
	/// </summary>
	protected virtual void OnChosen(string entry)
	{
	}

	public override void OnBackPressed()
	{
		if (selectedOption != null)
		{
			ʺʴʼʺʷʷʷʾʷˁˀ("");
			return;
		}
		Settings.Commit(false);
		LeaveTab();
	}

	/// <summary>
	/// Hands the input back to the settings screen.
	/// </summary>
	protected virtual void LeaveTab()
	{
		enabled = false;
		GetComponentInParent<SettingsMenu>().enabled = true;
	}

	public override void MoveLeft()
	{
		Step(-1);
	}

	public override void MoveRight()
	{
		Step(1);
	}

	public override void CoarseDecrement()
	{
		Step(-10);
	}

	public override void CoarseIncrement()
	{
		Step(10);
	}

	private void Step(int steps)
	{
		IGameSetting setting = selectedOption == null ? null : Setting(selectedOption);
		if (setting == null)
		{
			return;
		}
		for (int i = 0; i < Math.Abs(steps); i++)
		{
			if (setting is NumericGameSetting<int> whole)
			{
				if (steps > 0) whole.Increment(); else whole.Decrement();
			}
			else if (setting is NumericGameSetting<float> fraction)
			{
				if (steps > 0) fraction.Increment(); else fraction.Decrement();
			}
		}
		if (setting is BoolGameSetting toggle)
		{
			toggle.CurrentValue = !toggle.CurrentValue;
		}
		else if (setting is StringGameSetting text && choices.TryGetValue(setting, out Func<List<string>> list))
		{
			List<string> values = list();
			int index = values.IndexOf(text.CurrentValue);
			text.CurrentValue = values[((index + steps) % values.Count + values.Count) % values.Count];
		}
		if (changed.TryGetValue(setting, out Action onChange))
		{
			onChange();
		}
		RefreshItems();
	}

	private static string Value(IGameSetting setting)
	{
		switch (setting)
		{
			case BoolGameSetting toggle:
				return LanguageManager.Instance.Translate(toggle.CurrentValue ? "On" : "Off");
			case GameSetting<int> whole:
				return whole.CurrentValue.ToString(CultureInfo.InvariantCulture);
			case GameSetting<float> fraction:
				return fraction.CurrentValue.ToString("0.##", CultureInfo.InvariantCulture);
			case GameSetting<string> text:
				return text.CurrentValue;
			default:
				return "";
		}
	}

	/// <summary>
	/// Each row shows its setting's value after the label, in angle brackets while it is being
	/// changed.
	/// </summary>
	protected override void UpdateItemDisplay()
	{
		base.UpdateItemDisplay();
		for (int i = 0; i < activeButtons; i++)
		{
			string label = menuStrings[i + firstMenuIndex];
			if (sceneRows.ContainsKey(label))
			{
				continue;
			}
			string value = Value(Setting(label));
			textObjects[i].text += label == selectedOption ? ": <noparse><" + value + "></noparse>" : ": " + value;
		}
	}

	protected static List<string> Languages()
	{
		// A language answers to its name where its file gives one, else to its code.
		return LanguageManager.Instance.Localization.LanguageCodes.GroupBy(pair => pair.Value)
			.Select(group => group.FirstOrDefault(pair => pair.Key != pair.Value).Key ?? group.Key).ToList();
	}

	protected static List<string> ColorThemes()
	{
		List<string> themes = new List<string>(GlobalVariables.Instance.colorManager.FileNames);
		themes.Add("Random");
		return themes;
	}
}
