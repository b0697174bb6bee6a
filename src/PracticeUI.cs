/*
 * Runs a practice-mode stats panel whose label/value rows are created on first use, either from
 * Update once a focus player exists or from any reset call. Each frame it copies the focus
 * player's hit counter into hit count and percentage text. The best percentage is kept across
 * restarts until a speed change or song load clears it. Average notes per second accounts for the
 * playback speed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PracticeUI : MonoBehaviour
{
	[SerializeField]
	private GameManager gameManager;

	[SerializeField]
	private GameObject elementRowPrefab;

	[SerializeField]
	private PracticeSectionDisplay sectionDisplay;

	private TextMeshProUGUI speedText;

	private TextMeshProUGUI hitPercentText;

	private TextMeshProUGUI bestHitText;

	private TextMeshProUGUI hitNotesText;

	private TextMeshProUGUI avgNpsText;

	private TextMeshProUGUI fretGhostsText;

	private TextMeshProUGUI dynamicsText;

	private int bestHitPercent;

	private int hitPercent;

	private int hitNotes;

	private int totalNotes;

	private int speedPercent = 100;

	private float songLength;

	private bool alternateRowShade;

	private bool rowsCreated;

	public void LoadSongTracks(List<PracticeSection> sections, int noteCount, float length)
	{
		hitNotes = 0;
		totalNotes = noteCount;
		ResetPeak();
		hitNotesText.text = $"<b>0</b>/<b>{noteCount}</b>";
		songLength = length;
		UpdateAverageNps();
		sectionDisplay.ResumePlayback(sections);
	}

	/// <summary>
	/// Only one of dynamicsText and fretGhostsText is created, so later code null-checks both.
	/// SetSpeedPercent runs last because its reset chain writes to every row made above.
	/// </summary>
	private void CreateRows()
	{
		speedText = CreateRow("Speed");
		bestHitText = CreateRow("Best Hit");
		hitPercentText = CreateRow("Hit Percent");
		hitNotesText = CreateRow("Hit Notes");
		avgNpsText = CreateRow("Avg. NPS");
		if (gameManager.FocusPlayer.ʾʵʻʳʷʴʼʲʻʶʷ.ʲʼʽʺʿʹʽʻʵʺʶ.IsAnyDrumsController)
		{
			dynamicsText = CreateRow("Dynamics");
		}
		else
		{
			fretGhostsText = CreateRow("Fret Ghosts");
		}
		SetSpeedPercent(100);
	}

	private void Start()
	{
		if (!GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʽʹʷʵʿʼʿʺʾʶʴ)
		{
			Object.Destroy(base.gameObject);
		}
	}

	public void ResetProgress()
	{
		// The flag is set before CreateRows because CreateRows calls back into here through
		// SetSpeedPercent and ResetPeak. Setting it first stops that loop.
		if (!rowsCreated)
		{
			rowsCreated = true;
			CreateRows();
		}
		hitPercent = 0;
		bestHitText.text = $"<b>{bestHitPercent}</b>%";
		hitPercentText.text = "<b>0</b>%";
		if (fretGhostsText != null)
		{
			fretGhostsText.text = "<b>0</b>";
		}
		if (dynamicsText != null)
		{
			dynamicsText.text = $"<b>0</b>/<b>{gameManager.FocusPlayer.ʴʻʺʺʻʷˀʺʿʹˁ}</b>";
		}
		hitNotesText.text = $"<b>0</b>/<b>{totalNotes}</b>";
		gameManager.FocusPlayer.ʳʵˁʷˁˁʺʲʵʽʷ = 0;
		hitNotes = 0;
		UpdateAverageNps();
	}

	public void SetProgressTotals(int noteCount, float length)
	{
		hitNotes = 0;
		totalNotes = noteCount;
		// The best percentage is captured here, before the new totals replace the current run.
		if (hitPercent > bestHitPercent)
		{
			bestHitPercent = hitPercent;
		}
		songLength = length;
		UpdateAverageNps();
		sectionDisplay.ShowFirstSection();
	}

	public void SetSpeedPercent(int percent)
	{
		speedPercent = percent;
		speedText.text = $"<b>{speedPercent}</b>%";
		ResetPeak();
	}

	public void ResetPeak()
	{
		bestHitPercent = 0;
		ResetProgress();
	}

	private void UpdateAverageNps()
	{
		// Notes are counted by the gaps between them, so a track with one note or none shows 0.
		int intervalCount = totalNotes - 1;
		if (intervalCount <= 0 || songLength <= 0f)
		{
			avgNpsText.text = "<b>0</b> nps";
			return;
		}
		// The length is divided by the speed factor to get real playing time. For example, 100
		// gaps over 30 s at 100% gives 3.333…, which is truncated to 3.33.
		avgNpsText.text = $"<b>{(int)(intervalCount / (songLength / (speedPercent / 100f)) * 100f) / 100f}</b> nps";
	}

	private TextMeshProUGUI CreateRow(string label)
	{
		GameObject row = Object.Instantiate(elementRowPrefab, Vector3.zero, Quaternion.identity, base.gameObject.transform);
		// Shading alternates row by row, starting unshaded. The prefab needs at least one Image
		// and two TMP texts: the label and the returned value field.
		row.GetComponentsInChildren<Image>()[0].enabled = alternateRowShade;
		alternateRowShade = !alternateRowShade;
		TextMeshProUGUI[] texts = row.GetComponentsInChildren<TextMeshProUGUI>();
		texts[0].text = LanguageManager.Instance.Translate(label);
		return texts[1];
	}

	private void Update()
	{
		if (!(gameManager.FocusPlayer != null))
		{
			return;
		}
		if (!rowsCreated)
		{
			rowsCreated = true;
			CreateRows();
		}
		// The display refreshes only when the counter rises. For example, 37/120 gives 30.83,
		// which is cut to 30%.
		if (hitNotes < gameManager.FocusPlayer.ʳʵˁʷˁˁʺʲʵʽʷ)
		{
			hitNotes = gameManager.FocusPlayer.ʳʵˁʷˁˁʺʲʵʽʷ;
			hitPercent = (int)((float)hitNotes / totalNotes * 100f);
			hitPercentText.text = $"<b>{hitPercent}</b>%";
			hitNotesText.text = $"<b>{hitNotes}</b>/<b>{totalNotes}</b>";
			if (fretGhostsText != null)
			{
				fretGhostsText.text = $"<b>{gameManager.FocusPlayer.ʻʽʸˁʴˀʷʹʿʴʼ}</b>";
			}
			if (dynamicsText != null)
			{
				dynamicsText.text = $"<b>{gameManager.FocusPlayer.ʻʽʵʲʿʸˁʳʴʳʷ}</b>/<b>{gameManager.FocusPlayer.ʴʻʺʺʻʷˀʺʿʹˁ}</b>";
			}
		}
	}
}
