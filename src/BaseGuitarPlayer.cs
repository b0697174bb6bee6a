using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fretted player. A strum hits the first note in the window when the held frets fit it
/// (IsCompatibleState); a strum with no such note is an overstrum, which breaks the combo, unless it
/// comes just after a HOPO or tap was hit. A HOPO is hit by changing the frets to fit it while the
/// combo runs, a tap by doing so at any time. A hit sustain scores while its frets are held, and the
/// whammy bends its pitch and, in a star power phrase, fills the meter. The player's stem is muted
/// on a miss and an overstrum, and back on a hit.
/// </summary>
public abstract class BaseGuitarPlayer : BasePlayer
{
	public const int StrumAction = 8;

	public const int StarPowerAction = 7;

	public const int WhammyAction = 9;

	/// <summary>
	/// How long after a HOPO or tap is hit a strum is taken as part of it.
	/// </summary>
	public const float HopoStrumGrace = 0.1f;

	public const float SustainPointsPerSecond = 25f;

	/// <summary>
	/// Star power that a second of whammy on a phrase's sustain adds.
	/// </summary>
	public const float WhammyGainPerSecond = 0.05f;

	/// <summary>
	/// The frets (and the open strum, StrumMask) held this frame.
	/// </summary>
	protected ushort pressedButtonMask;

	private ushort lastButtonMask;

	protected bool strummed;

	protected int strumAnimCounter;

	/// <summary>
	/// True while the song runs and is not paused: only then is the controller read.
	/// </summary>
	protected bool isBeingPlayed;

	/// <summary>
	/// The stricter chord and anchoring rules of IsCompatibleState.
	/// </summary>
	protected bool extraRules;

	public float whammyValue;

	private double hopoGraceEnd = double.MinValue;

	/// <summary>
	/// The sustains being held, which the note renderer draws as held, and the points they have
	/// scored short of a whole one.
	/// </summary>
	protected readonly List<ChartNote> heldNotes = new List<ChartNote>();

	private float sustainPoints;

	public abstract ushort StrumMask { get; }

	private bool glowEnabled;

	protected virtual void Start()
	{
		BaseNoteRenderer noteRenderer = GetComponent<BaseNoteRenderer>();
		if (noteRenderer != null)
		{
			noteRenderer.Notes = heldNotes;
		}
		if (neckController != null && profile.leftyFlip)
		{
			neckController.MirrorLanes();
		}
	}

	protected override void Update()
	{
		isBeingPlayed = isSongPlaying && !gameManager.IsPaused;
		strummed = false;
		base.Update();
		if (!isBeingPlayed)
		{
			return;
		}
		double time = GameplayState.SongTime;
		if (strummed)
		{
			if (activeNoteCount > 0 && IsCompatibleState(activeNotes[0], pressedButtonMask))
			{
				ApplyInputState(activeNotes[0]);
			}
			else if (time > hopoGraceEnd)
			{
				Overstrum();
			}
			hopoGraceEnd = double.MinValue;
		}
		else if (pressedButtonMask != lastButtonMask && activeNoteCount > 0)
		{
			ChartNote note = activeNotes[0];
			if ((pressedButtonMask & ~lastButtonMask & ~(note.IsDisjoint ? note.ChordButtons : note.Buttons)) != 0)
			{
				ʻʽʸˁʴˀʷʹʿʴʼ++;
			}
			if ((note.IsTap || (note.IsHopo && combo > 0)) && IsCompatibleState(note, pressedButtonMask))
			{
				ApplyInputState(note);
				hopoGraceEnd = time + HopoStrumGrace;
			}
		}
		lastButtonMask = pressedButtonMask;
		UpdateSustains(time);
		if (neckController != null)
		{
			neckController.ApplyLaneMask((ushort)(pressedButtonMask & ~StrumMask));
			if (glowEnabled != isStarPowerActive)
			{
				glowEnabled = isStarPowerActive;
				neckController.SetGlowEnabled(glowEnabled);
			}
		}
	}

	protected override void ReadPlayerInput()
	{
		if (!isBotActive)
		{
			PollButtonState();
		}
	}

	/// <summary>
	/// Runs after the frets are in pressedButtonMask, which each fretted player reads only while
	/// its local song is being played: the strum, the whammy and star power.
	/// </summary>
	protected virtual void PollButtonState()
	{
		strummed = inputHub.RewiredPlayer.GetButtonDown(StrumAction);
		whammyValue = inputHub.RewiredPlayer.GetAxis(WhammyAction);
		if (inputHub.RewiredPlayer.GetButtonDown(StarPowerAction))
		{
			ActivateStarPower();
		}
	}

	/// <summary>
	/// The bot holds the frets of the note that is due and strums it, and holds its sustains; it
	/// takes star power once there is half a meter.
	/// </summary>
	protected override void PlayAsBot()
	{
		pressedButtonMask = 0;
		foreach (ChartNote held in heldNotes)
		{
			pressedButtonMask |= held.Buttons;
		}
		if (activeNoteCount > 0 && activeNotes[0].Time <= GameplayState.SongTime)
		{
			pressedButtonMask = activeNotes[0].IsDisjoint ? activeNotes[0].ChordButtons : activeNotes[0].Buttons;
			strummed = true;
		}
		if (canActivateStarPower)
		{
			ActivateStarPower();
		}
	}

	/// <summary>
	/// Whether the held buttons fit the note.
	/// </summary>
	protected virtual bool IsCompatibleState(ChartNote prev, ushort pressed)
	{
		return pressed == (prev.IsDisjoint ? prev.ChordButtons : prev.Buttons);
	}

	/// <summary>
	/// The note is hit with the held buttons.
	/// </summary>
	protected virtual void ApplyInputState(ChartNote note)
	{
		ProcessNoteHit(note);
		ScoreNote(note, PointsPerNote);
		BassAudioManager.Instance.SetInstrumentVolumeLevel(profile.instrument, true);
		if (neckController != null)
		{
			neckController.UpdateState(note, GameSettings.HitEffects, isStarPowerActive);
		}
		// Each note of a disjoint chord holds its own sustain.
		ChartNote.ChordEnumerator chord = note.Chord.GetEnumerator();
		while (chord.MoveNext())
		{
			ChartNote part = chord.Current;
			part.ForcedHopo = true;
			if (part.Length > 0f)
			{
				heldNotes.Add(part);
				BassAudioManager.Instance.ApplyPitchShift(profile.instrument);
			}
		}
	}

	public override void ResetSongState()
	{
		base.ResetSongState();
		heldNotes.Clear();
	}

	public override void MissNote(ChartNote note)
	{
		base.MissNote(note);
		BassAudioManager.Instance.SetInstrumentVolumeLevel(profile.instrument, false);
	}

	private void Overstrum()
	{
		BreakCombo(true);
		overhitCount++;
		rockMeterValue = Mathf.Max(0f, rockMeterValue - RockMeterMissLoss / 2f);
		BassAudioManager.Instance.SetInstrumentVolumeLevel(profile.instrument, false);
		if (rockMeterValue <= 0f)
		{
			gameManager.FailSong();
		}
	}

	/// <summary>
	/// Scores the held sustains; one whose frets are let go early is dropped (ForcedStrum: its tail
	/// stays, greyed), one that has ended is done.
	/// </summary>
	private void UpdateSustains(double time)
	{
		for (int i = heldNotes.Count - 1; i >= 0; i--)
		{
			ChartNote note = heldNotes[i];
			ushort buttons = note.Buttons;
			bool held = buttons == StrumMask ? (pressedButtonMask & ~StrumMask) == 0 : (pressedButtonMask & buttons) == buttons;
			float seconds = Mathf.Min(Time.deltaTime, Mathf.Max(0f, note.EndTime - (float)(time - Time.deltaTime)));
			if (held)
			{
				sustainPoints += seconds * SustainPointsPerSecond * LaneCount(note) * Multiplier;
				if (note.HasStarPower && !phraseMissed && whammyValue != 0f)
				{
					AddStarPower(seconds * WhammyGainPerSecond, false);
				}
				BassAudioManager.Instance.SetStemPitch(profile.instrument, whammyValue);
			}
			if (!held || time >= note.EndTime)
			{
				note.ForcedStrum = !held && time < note.EndTime;
				heldNotes.RemoveAt(i);
				if (neckController != null)
				{
					neckController.ClearLanes(buttons);
				}
				BassAudioManager.Instance.SetStemPitch(profile.instrument, 0f);
			}
		}
		perfectBarScore += (int)sustainPoints;
		sustainPoints -= (int)sustainPoints;
	}
}
