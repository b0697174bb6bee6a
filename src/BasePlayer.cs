using System.Collections.Generic;
using StrikeCore;
using UnityEngine;

/// <summary>
/// One player on a highway: the notes of the player's chart come into the hit window as the song
/// clock (GameplayState.SongTime) runs, and each is hit or missed. A hit scores 50 points a lane
/// times the multiplier (1 plus one for every 10 notes in a row, up to 4, doubled while star power
/// is on) and raises the rock meter; a miss breaks the combo and lowers it, and at 0 the song fails.
/// A star power phrase hit in full fills a quarter of the meter; half a meter can be activated,
/// which then drains over StarPowerSeconds for a full meter. The notes of a solo are counted.
/// </summary>
public abstract class BasePlayer : MonoBehaviour
{
	/// <summary>
	/// How far either side of a note's time it can be hit, in seconds.
	/// </summary>
	public const float HitWindowHalf = 0.07f;

	public const int PointsPerNote = 50;

	public const int MaxMultiplier = 4;

	public const int NotesPerMultiplier = 10;

	/// <summary>
	/// What a star power phrase hit in full adds to the meter (a full meter is 1).
	/// </summary>
	public const float PhraseGain = 0.25f;

	/// <summary>
	/// How long a full meter of star power lasts once activated.
	/// </summary>
	public const float StarPowerSeconds = 16f;

	public const float RockMeterStart = 0.5f;

	public const float RockMeterHitGain = 0.02f;

	public const float RockMeterMissLoss = 0.05f;

	private const int MaxActiveNotes = 32;

	/// <summary>
	/// The seat this player plays for: its input player and profile.
	/// </summary>
	[HideInInspector]
	public PlayerSlot inputHub;

	/// <summary>
	/// The player's profile and settings (instrument, difficulty, note speed, lefty flip...).
	/// </summary>
	public NetworkPlayer profile;

	public NetworkPlayer ʾʵʻʳʷʴʼʲʻʶʷ => profile;

	public int playerIndex;

	[System.NonSerialized]
	public GameManager gameManager;

	/// <summary>
	/// The player's chart notes in time order; the notes of a disjoint chord after its first are
	/// reached through it (SLAVE). A hit note is marked ForcedHopo.
	/// </summary>
	[HideInInspector]
	public List<ChartNote> Notes = new List<ChartNote>();

	/// <summary>
	/// The notes now inside the hit window, not yet hit, in time order.
	/// </summary>
	protected ChartNote[] activeNotes = new ChartNote[MaxActiveNotes];

	protected int activeNoteCount;

	/// <summary>
	/// The first note not yet hit or missed.
	/// </summary>
	protected int noteIndex;

	/// <summary>
	/// The seat's results, which the player fills as the song goes.
	/// </summary>
	public PlayerStats Stats = new PlayerStats();

	/// <summary>
	/// The points of the notes (and solos); the seat's score adds those of the sustains.
	/// </summary>
	public int score
	{
		get { return noteScore; }
		set { noteScore = value; Stats.score = noteScore + sustainScore; }
	}

	/// <summary>
	/// How far the seat has come in versus: its score, which the versus needle weighs against the
	/// other player's.
	/// </summary>
	public int Distance => Stats.score;

	/// <summary>
	/// The points of the sustains held.
	/// </summary>
	public int perfectBarScore
	{
		get { return sustainScore; }
		set { sustainScore = value; Stats.score = noteScore + sustainScore; }
	}

	private int noteScore;

	private int sustainScore;

	public int combo;

	public int overhitCount;

	public float starPowerAmount;

	public bool isStarPowerActive;

	public float rockMeterValue = RockMeterStart;

	/// <summary>
	/// Set by a missed note of the current star power phrase, which then gives nothing.
	/// </summary>
	protected bool phraseMissed;

	/// <summary>
	/// The tick of the last star power phrase end judged: the notes of a drum chord there end the
	/// phrase once.
	/// </summary>
	private uint phraseEndTick = uint.MaxValue;

	private int soloHits;

	private int soloNotes;

	protected bool isInSolo;

	public bool isBotActive;

	public bool isSongPlaying;

	/// <summary>
	/// The lanes hit this frame (drums: the pads struck).
	/// </summary>
	protected ushort inputBits;

	/// <summary>
	/// Ghost and accent notes score only when hit softly or hard enough.
	/// </summary>
	public bool requireDynamics;

	/// <summary>
	/// Frets pressed that the note due does not hold (the practice panel's fret ghosts).
	/// </summary>
	public int ʻʽʸˁʴˀʷʹʿʴʼ;

	public int ghostHitCount;

	public int accentHitCount;

	protected bool lastNoteMissed;

	/// <summary>
	/// The lanes are mirrored for a left-handed player (the profile's lefty flip).
	/// </summary>
	protected bool isLeftyFlipped;

	/// <summary>
	/// The strike line's hit effects.
	/// </summary>
	public BaseNeckController neckController;

	/// <summary>
	/// The camera, which a kick shakes.
	/// </summary>
	public CameraShake spinAroundConstant;

	public TrackSidebarColoring trackSidebarLeft;

	public TrackSidebarColoring trackSidebarRight;

	/// <summary>
	/// The highway is drawn at an angle (precision look), which narrows the dead zones.
	/// </summary>
	protected bool renderAtAngle;

	protected float PRIV_DEAD_ZONE_WINDOW;

	protected float NEXT_NOTE_DEAD_ZONE;

	protected bool GetBigMashLogic;

	protected bool USE_COMBO_RAINBOW_LOGIC = true;

	/// <summary>
	/// Free play: the instrument's stem is never muted.
	/// </summary>
	protected bool isFreePlayMode;

	/// <summary>
	/// How early (positive) or late the last hit note was, in seconds, and the offset that the hit
	/// shows at (ComputeHitOffset).
	/// </summary>
	protected float deltaNoteTime;

	public float hitOffset;

	/// <summary>
	/// The drum fills of the chart in time order; each ends on a note that activates star power.
	/// </summary>
	public List<DrumFill> drumFills = new List<DrumFill>();

	/// <summary>
	/// The drum rolls of the chart in time order: the lane of the roll's pad, or the two lanes of a
	/// double roll.
	/// </summary>
	public List<DualNote> laneEvents = new List<DualNote>();

	/// <summary>
	/// A band across the whole highway that the drums renderer shows.
	/// </summary>
	public NoteData pendingNote;

	/// <summary>
	/// The controller is read unless the game is paused.
	/// </summary>
	protected bool inputEnabled => !gameManager.IsPaused;

	/// <summary>
	/// The neck's hit effects show in their star power highlight.
	/// </summary>
	protected bool noteHitAnimations => isStarPowerActive;

	/// <summary>
	/// The dynamics (ghost and accent) notes hit, and those of the player's chart.
	/// </summary>
	public int ʻʽʵʲʿʸˁʳʴʳʷ => ghostHitCount + accentHitCount;

	public int ʴʻʺʺʻʷˀʺʿʹˁ => Notes.FindAll(note => note.IsDrumGhost || note.IsDrumAccent).Count;

	/// <summary>
	/// The notes hit, as the practice panel reads and zeroes them for each run of a section.
	/// </summary>
	public int ʳʵˁʷˁˁʺʲʵʽʷ
	{
		get { return Stats.notesHit; }
		set { Stats.notesHit = value; }
	}

	/// <summary>
	/// The whole hit window's length in seconds.
	/// </summary>
	public float HitWindowLength => HitWindowHalf * 2f;

	/// <summary>
	/// The player's HUD as the player's prefab holds it: the multiplier, the rock meter and the
	/// star power glow of the neck (each null when the prefab has none).
	/// </summary>
	private ComboColor comboColor;

	private HealthContainer rockMeter;

	private SpNeckRenderer starPowerNeck;

	private SoloCounter soloCounter;

	private int shownCombo = -1;

	public bool canActivateStarPower => starPowerAmount >= 0.5f && !isStarPowerActive;

	public int Multiplier
	{
		get
		{
			int multiplier = Mathf.Min(MaxMultiplier, 1 + combo / NotesPerMultiplier);
			return isStarPowerActive ? multiplier * 2 : multiplier;
		}
	}

	public bool IsFullCombo => Stats.notesMissed == 0 && overhitCount == 0 && Stats.notesHit == TotalNoteCount;

	public int TotalNoteCount
	{
		get
		{
			int count = 0;
			foreach (ChartNote note in Notes)
			{
				if (!note.IsSlave)
				{
					count++;
				}
			}
			return count;
		}
	}

	protected virtual void Awake()
	{
		isBotActive = inputHub.IsBot();
		isLeftyFlipped = profile.leftyFlip;
		Stats = inputHub.Stats;
		ResetSongState();
		var parts = new List<Component>();
		GetComponentsInChildren(true, parts);
		foreach (Component part in parts)
		{
			comboColor = comboColor ?? part as ComboColor;
			rockMeter = rockMeter ?? part as HealthContainer;
			starPowerNeck = starPowerNeck ?? part as SpNeckRenderer;
			soloCounter = soloCounter ?? part as SoloCounter;
		}
		if (soloCounter != null)
		{
			soloCounter.LoadSoloSections(gameManager.Chart);
		}
	}

	/// <summary>
	/// A fresh start of the song (or of the practised section): the results and counts are cleared
	/// and every note is to be played again.
	/// </summary>
	public virtual void ResetSongState()
	{
		Stats.Reset();
		combo = 0;
		overhitCount = 0;
		rockMeterValue = RockMeterStart;
		ʻʽʸˁʴˀʷʹʿʴʼ = 0;
		noteIndex = 0;
		activeNoteCount = 0;
		foreach (ChartNote note in Notes)
		{
			note.ForcedHopo = false;
			note.ForcedStrum = false;
		}
	}

	protected virtual void Update()
	{
		// A remote player plays in its own game; its state comes from there (ApplyRemoteState).
		if (profile.isRemotePlayer)
		{
			return;
		}
		// The controller is read outside the song too (drum pads then only sound).
		ReadPlayerInput();
		if (!isSongPlaying)
		{
			return;
		}
		UpdateActiveNotes(GameplayState.SongTime);
		if (isBotActive)
		{
			PlayAsBot();
		}
		if (isStarPowerActive)
		{
			starPowerAmount -= Time.deltaTime / StarPowerSeconds;
			if (starPowerAmount <= 0f)
			{
				starPowerAmount = 0f;
				isStarPowerActive = false;
				if (comboColor != null)
				{
					comboColor.EndStarPower();
				}
				if (starPowerNeck != null)
				{
					starPowerNeck.OnStarPowerRelease();
				}
				else
				{
					BassAudioManager.Instance.PlaySound(SoundEffect.StarPowerRelease);
				}
			}
		}
		if (comboColor != null && combo != shownCombo)
		{
			shownCombo = combo;
			comboColor.UpdateCombo(combo);
		}
		if (rockMeter != null)
		{
			rockMeter.SetHealth(rockMeterValue);
		}
	}

	/// <summary>
	/// Misses the notes whose window has passed and gathers the ones inside it.
	/// </summary>
	protected void UpdateActiveNotes(double time)
	{
		while (noteIndex < Notes.Count)
		{
			ChartNote note = Notes[noteIndex];
			if (!note.IsSlave && !note.ForcedHopo)
			{
				if (note.Time >= time - HitWindowHalf)
				{
					break;
				}
				MissNote(note);
			}
			noteIndex++;
		}
		activeNoteCount = 0;
		for (int i = noteIndex; i < Notes.Count && Notes[i].Time <= time + HitWindowHalf && activeNoteCount < MaxActiveNotes; i++)
		{
			if (!Notes[i].IsSlave && !Notes[i].ForcedHopo)
			{
				activeNotes[activeNoteCount++] = Notes[i];
			}
		}
	}

	protected virtual void ReadPlayerInput()
	{
	}

	/// <summary>
	/// Whether the lanes hit fit the note.
	/// </summary>
	protected virtual bool CanHitNote(ChartNote note)
	{
		return HasLaneFlag(note, inputBits);
	}

	protected virtual bool HasLaneFlag(ChartNote note, ushort lanes)
	{
		return (lanes & note.Buttons) != 0;
	}

	/// <summary>
	/// Where a hit shows against the strike line for a hit that was i seconds early.
	/// </summary>
	protected virtual float ComputeHitOffset(float i)
	{
		return i;
	}

	protected void RecordHitTiming()
	{
		hitOffset = ComputeHitOffset(deltaNoteTime);
	}

	/// <summary>
	/// Bot play: the input is set from the notes due now.
	/// </summary>
	protected virtual void PlayAsBot()
	{
	}

	/// <summary>
	/// A note is hit: combo, rock meter, star power phrase and solo count.
	/// </summary>
	protected virtual void ProcessNoteHit(ChartNote note)
	{
		note.ForcedHopo = true;
		Stats.notesHit++;
		combo++;
		Stats.bestStreak = Mathf.Max(Stats.bestStreak, combo);
		rockMeterValue = Mathf.Min(1f, rockMeterValue + RockMeterHitGain);
		if (isInSolo || note.IsSoloBegin)
		{
			soloHits++;
		}
		EndPhrases(note);
	}

	/// <summary>
	/// A note has left the hit window unhit.
	/// </summary>
	public virtual void MissNote(ChartNote note)
	{
		lastNoteMissed = true;
		Stats.notesMissed++;
		BreakCombo(false);
		if (note.HasStarPower && note.Tick != phraseEndTick)
		{
			phraseMissed = true;
		}
		rockMeterValue = Mathf.Max(0f, rockMeterValue - RockMeterMissLoss);
		EndPhrases(note);
		if (rockMeterValue <= 0f && !isBotActive)
		{
			gameManager.FailSong();
		}
	}

	// The solo and the star power phrase that a judged note opens or closes.
	private void EndPhrases(ChartNote note)
	{
		if (note.IsSoloBegin)
		{
			isInSolo = true;
			if (soloCounter != null)
			{
				soloCounter.StartSoloSection();
			}
		}
		if (isInSolo)
		{
			soloNotes++;
			// The solo counter shows the share hit, and at the solo's end its bonus.
			if (soloCounter != null && note.ForcedHopo)
			{
				soloCounter.ApplyPercentStep();
			}
		}
		if (note.IsSoloEnd && isInSolo)
		{
			isInSolo = false;
			if (soloCounter != null)
			{
				soloCounter.RegisterHit();
			}
			Stats.soloNotesHit.Add(soloHits);
			Stats.soloNotesTotal.Add(soloNotes);
			soloHits = 0;
			soloNotes = 0;
		}
		if (note.IsStarPowerEnd && note.Tick != phraseEndTick)
		{
			phraseEndTick = note.Tick;
			Stats.starPowerPhrasesTotal++;
			if (!phraseMissed && note.ForcedHopo)
			{
				Stats.starPowerPhrasesHit++;
				AddStarPower(PhraseGain, true);
			}
			phraseMissed = false;
		}
	}

	/// <summary>
	/// Scores a hit note: points a lane times the multiplier.
	/// </summary>
	protected virtual void ScoreNote(ChartNote note, int points = PointsPerNote)
	{
		score += points * LaneCount(note) * Multiplier;
	}

	protected static int LaneCount(ChartNote note)
	{
		int lanes = 0;
		for (int buttons = note.IsDisjoint ? note.ChordButtons : note.Buttons; buttons != 0; buttons &= buttons - 1)
		{
			lanes++;
		}
		return lanes;
	}

	/// <summary>
	/// The points of every note of the chart hit at multiplier 1, which the star thresholds are
	/// measured against.
	/// </summary>
	public int BaseScore
	{
		get
		{
			int points = 0;
			foreach (ChartNote note in Notes)
			{
				points += note.IsSlave ? 0 : PointsPerNote * LaneCount(note);
			}
			return points;
		}
	}

	/// <summary>
	/// Adds to the star power meter (a full meter is 1).
	/// </summary>
	protected virtual void AddStarPower(float amount, bool notify)
	{
		starPowerAmount = Mathf.Min(1f, starPowerAmount + amount);
	}

	public void ActivateStarPower()
	{
		if (!canActivateStarPower)
		{
			return;
		}
		isStarPowerActive = true;
		if (comboColor != null)
		{
			comboColor.ActivateStarPower();
		}
		if (starPowerNeck != null)
		{
			starPowerNeck.OnStarPowerDeployed();
		}
		else
		{
			BassAudioManager.Instance.PlaySound(SoundEffect.StarPowerDeployed);
		}
	}

	/// <summary>
	/// Ends the combo; an overhit (a strum or pad hit with no note to hit) plays its sound.
	/// </summary>
	protected void BreakCombo(bool overhit)
	{
		combo = 0;
		if (overhit)
		{
			BassAudioManager.Instance.PlaySound(Random.Range(0, 2) == 0 ? SoundEffect.OverStrum1 : SoundEffect.OverStrum2);
		}
	}

	/// <summary>
	/// The song is over for this player: the notes still to come are not judged any more.
	/// </summary>
	public virtual void FinishSong()
	{
		isSongPlaying = false;
	}

	/// <summary>
	/// The live state that the other members of an online room see of this player.
	/// </summary>
	public void WriteState(SongStartPacket state)
	{
		state.Score = score;
		state.Streak = combo;
		state.StarPower = starPowerAmount;
		state.StarPowerActive = isStarPowerActive;
	}

	/// <summary>
	/// A remote player takes the live state its own game sent.
	/// </summary>
	public void ApplyRemoteState(SongStartPacket state)
	{
		score = state.Score;
		combo = state.Streak;
		starPowerAmount = state.StarPower;
		isStarPowerActive = state.StarPowerActive;
	}
}
