/*
 * Fills one results box from a PlayerStats record, translating each label through LanguageManager.
 * Show rewrites every stats text at once. SetState and UpdateRole each change only their own line,
 * so they can be called in any order after or between Show calls.
 */
using StrikeCore;
using TMPro;
using UnityEngine;

/// <summary>
/// One seat's box on the results screen; online it also shows the player's part and state (ready,
/// or gone from the room).
/// </summary>
public class PlayerStatsBox : MonoBehaviour
{
	/// <summary>
	/// The seat whose results the box shows.
	/// </summary>
	public int playerID;

	public TextMeshProUGUI roleText;

	public TextMeshProUGUI stateText;

	[SerializeField]
	private TextMeshProUGUI scoreText;

	[SerializeField]
	private TextMeshProUGUI starsText;

	[SerializeField]
	private TextMeshProUGUI accuracyText;

	[SerializeField]
	private TextMeshProUGUI notesText;

	[SerializeField]
	private TextMeshProUGUI streakText;

	[SerializeField]
	private TextMeshProUGUI starPowerText;

	[SerializeField]
	private TextMeshProUGUI solosText;

	[SerializeField]
	private TextMeshProUGUI personalBestText;

	public void Show(PlayerStats stats, bool personalBest, string best)
	{
		LanguageManager language = LanguageManager.Instance;
		scoreText.text = stats.score.ToString();
		starsText.text = language.Translate("Stars") + ": " + stats.stars;
		// Accuracy is shown exactly as PlayerStats gives it, with % appended; no rounding happens
		// here.
		accuracyText.text = stats.Accuracy + "%";
		notesText.text = language.Translate("Notes Hit") + ": " + stats.notesHit + "  " + language.Translate("Notes Missed") + ": " + stats.notesMissed;
		streakText.text = language.Translate("Best Streak") + ": " + stats.bestStreak;
		starPowerText.text = language.Translate("Star Power Phrases") + ": " + stats.starPowerPhrasesHit + " / " + stats.starPowerPhrasesTotal;
		string solos = "";
		// Indexes soloNotesTotal by soloNotesHit's count, so the totals list must be at least as
		// long. Before translation, two solos of 40/50 and 12/20 give "Solo 1: 40 / 50  Solo 2: 12
		// / 20"; with no solos the line is empty.
		for (int i = 0; i < stats.soloNotesHit.Count; i++)
		{
			solos += (i > 0 ? "  " : "") + language.Translate("Solo") + " " + (i + 1) + ": " + stats.soloNotesHit[i] + " / " + stats.soloNotesTotal[i];
		}
		solosText.text = solos;
		// On a new personal best the best argument is not shown.
		personalBestText.text = personalBest ? language.Translate("New Personal Best!") : language.Translate("Personal Best") + ": " + best;
	}

	public void SetState(string state)
	{
		// The state string is a translation key, not display text.
		stateText.text = LanguageManager.Instance.Translate(state);
	}

	public void UpdateRole(byte role)
	{
		// The byte is cast straight to Instrument; a value with no matching member prints as its
		// number.
		roleText.text = ((Instrument)role).ToString();
	}
}
