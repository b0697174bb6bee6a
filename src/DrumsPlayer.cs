/*
 * Turns drum-pad input into note hits, misses and overhits for one player, with roll-lane
 * forgiveness, dynamics scoring and freestyle pad sounds. ReadPlayerInput, or PlayAsBot for the
 * bot, fills inputBits with the pads struck this frame. ProcessInputHits then matches those bits
 * against the active chords, sends matches to ProcessNoteHit and sends leftovers to HandleOverhit.
 * Roll lanes live in shared fields that BeginLane, RegisterLaneHit, MissNote and ResetLaneState
 * read and update, so repeated strikes on a lane can stand in for single notes. Pad velocities
 * read with the input decide whether ghost and accent notes count as special.
 */
using System;
using StrikeCore;
using UnityEngine;

public class DrumsPlayer : BasePlayer
{
	/// <summary>
	/// Single-bit pad flags combined in inputBits, rawPadHits and note.Buttons; the masks below are
	/// sums of them, e.g. TomPadsMask 14 = 2 + 4 + 8 and CymbalPadsMask 112 = 16 + 32 + 64.
	/// </summary>
	public const ushort RedPadBit = 1;
	public const ushort YellowPadBit = 2;
	public const ushort BluePadBit = 4;
	public const ushort GreenPadBit = 8;
	public const ushort YellowCymbalBit = 16;
	public const ushort BlueCymbalBit = 32;
	public const ushort GreenCymbalBit = 64;
	public const ushort FiveLaneGreenBit = 512;
	public const ushort KickBit = 128;
	public const ushort DoubleKickBit = 256;
	public const ushort TomPadsMask = 14;
	public const ushort BasePadsMask = 15;
	public const ushort CymbalPadsMask = 112;
	/// <summary>
	/// KicksMask 384 = KickBit 128 + DoubleKickBit 256; LowNibbleMask 15 keeps the four base pads
	/// when cymbals are folded down in ReadPlayerInput.
	/// </summary>
	public const ushort KicksMask = 384;
	public const int LowNibbleMask = 15;

	/// <summary>
	/// Latest velocity per pad, -1 when none was read; written by ReadPlayerInput and PlayAsBot,
	/// read by GetLaneVelocity and PlayFreestyleSounds.
	/// </summary>
	private PadVelocities padVelocities;

	/// <summary>
	/// Windows compared against GameplayState.SongTime differences: the fill gaps in
	/// UnflagPassedNotes, LaneHitGrace in MissNote, and the two lane timeouts in ProcessInputHits.
	/// </summary>
	private const double FillMinGap = 0.25;
	private const double FillLookAhead = 10d;
	private const double LaneHitGrace = 0.075;
	private const double LaneEndTimeout = 0.5;
	private const double LaneCycleTimeout = 0.75;
	/// <summary>
	/// Number of missed notes on an active lane that MissNote turns into hits before a real lane
	/// hit resets laneOverhitCount: 2 for a single lane, 4 for a double lane.
	/// </summary>
	private const uint SingleLaneOverhits = 2u;
	private const uint DoubleLaneOverhits = 4u;

	private uint velocityThreshold;
	private bool useDigitalInput;
	private bool isProDrums;
	/// <summary>
	/// Pads that currently form a roll lane; zero means no lane is active.
	/// </summary>
	private ushort rollLanes;
	/// <summary>
	/// Lane pads not yet struck in the current cycle; RegisterLaneHit refills this from rollLanes
	/// once it empties.
	/// </summary>
	private ushort rollLanesPending;
	private bool isDoubleLane;
	private double lastLaneHitTime;
	private double laneEndTime;
	private double laneCycleTime;
	/// <summary>
	/// laneOverhitCount holds the misses forgiven since the last real lane hit. nonLaneHitCount
	/// holds the non-kick, non-lane notes hit while a lane is active; the third one ends the lane.
	/// </summary>
	private uint laneOverhitCount;
	private uint nonLaneHitCount;
	/// <summary>
	/// laneKickUsed allows one kick per double lane without an overhit; laneEnded is set by a
	/// lane-end note and starts the LaneEndTimeout.
	/// </summary>
	private bool laneKickUsed;
	private bool laneEnded;
	private bool leftyFlip;
	/// <summary>
	/// Set while a song loads and cleared once notes are active again; while it is set, Update only
	/// plays freestyle sounds.
	/// </summary>
	private bool isInputBlocked;
	/// <summary>
	/// inputBits after the lefty flip but before cymbals are folded onto toms, so freestyle sounds
	/// keep cymbals and toms apart.
	/// </summary>
	private ushort rawPadHits;
	/// <summary>
	/// Pads held on the previous digital-input frame, used to keep only newly pressed pads.
	/// </summary>
	private ushort previousButtons;
	private bool blockInputWhileLoading = true;
	/// <summary>
	/// 65 = RedPadBit | GreenCymbalBit: the pads HandleOverhit forgives when a lefty player strikes
	/// both at once.
	/// </summary>
	private uint leftyForgivenPads = 65u;

	/// <summary>
	/// A note can be hit only if every bit of its Buttons is in inputBits; extra pressed bits do
	/// not block it.
	/// </summary>
	protected override bool CanHitNote(ChartNote note) {
		return HasLaneFlag(note, inputBits);
	}

	protected override bool HasLaneFlag(ChartNote note, ushort lanes) {
		return (lanes & note.Buttons) == note.Buttons;
	}

	/// <summary>
	/// Clears the lane membership and flags, but not the timers or laneOverhitCount.
	/// </summary>
	private void ResetLaneState() {
		nonLaneHitCount = 0u;
		rollLanes = 0;
		rollLanesPending = 0;
		isDoubleLane = false;
		laneKickUsed = false;
		laneEnded = false;
	}

	protected override void ProcessNoteHit(ChartNote note) {
		// A non-kick note outside any lane, hit while a lane is active, counts against the lane.
		if ((note.Buttons & KicksMask) == 0 && rollLanes != 0 && (note.Flags & (ChartNote.NoteFlags.DRUMS_LANE | ChartNote.NoteFlags.DRUMS_LANE_DOUBLE)) == 0) {
			nonLaneHitCount++;
			if (nonLaneHitCount >= 3u) {
				ResetLaneState();
			}
		}
		if ((note.Flags & ChartNote.NoteFlags.DRUMS_LANE_END) != 0) {
			laneEnded = true;
			laneEndTime = GameplayState.SongTime;
		}
		// Velocity -1 means none was read and passes neither test below. A ghost is special below
		// the threshold and an accent at or above it. Example with threshold 64: a ghost at 40 is
		// special, an accent at 40 is not. With requireDynamics, a note that misses its dynamic
		// returns unscored.
		int velocity = GetLaneVelocity(note);
		if (note.IsDrumGhost) {
			if (velocity < velocityThreshold && velocity >= 0) {
				note.IsSpecial = true;
				ghostHitCount++;
			} else if (requireDynamics) {
				return;
			}
		} else if (note.IsDrumAccent) {
			if (velocity >= velocityThreshold && velocity >= 0) {
				note.IsSpecial = true;
				accentHitCount++;
			} else if (requireDynamics) {
				return;
			}
		}
		// Marks the note as handled; ProcessInputHits checks this so an activation note is not
		// processed a second time.
		note.ForcedHopo = true;
		lastNoteMissed = false;
		base.ProcessNoteHit(note);
		ScoreNote(note, PointsPerNote);
		ShowHitEffects(note);
		// Picks the drum stem for this kind of note; a hit passes true and MissNote passes false
		// for the same stem, except under the bot.
		int stream = BassAudioManager.GetDrumStemIndex(BassAudioManager.Instance.GetStemCount(Chart.InstrumentType.Drums), note.IsDrumTom, note.IsDrumCymbal, note.Buttons == KickBit, note.IsDrumSnare);
		if (!isBotActive) {
			BassAudioManager.Instance.SetStemVolumeLevel(stream, true, -1f);
		}
	}

	protected void ShowHitEffects(ChartNote note) {
		if (isLeftyFlipped) {
			neckController.UpdateNeck(note, true, noteHitAnimations);
		} else {
			neckController.UpdateNeck(note, false, noteHitAnimations);
		}
		// Only a note whose Buttons is exactly KickBit triggers the short vertical shake.
		if (note.Buttons == KickBit) {
			spinAroundConstant.Shake(new Vector3(0f, 0.0225f, 0f), 0.25f);
		}
	}

	/// <summary>
	/// An ended lane is cleared first, so the new lane starts fresh; pads already in rollLanes
	/// leave the double flag and the cycle timer untouched.
	/// </summary>
	private void BeginLane(ChartNote note) {
		if (laneEnded) {
			ResetLaneState();
		}
		if ((rollLanes & note.Buttons) == 0) {
			isDoubleLane = (note.Flags & ChartNote.NoteFlags.DRUMS_LANE_DOUBLE) != 0;
			laneEnded = false;
			rollLanes |= note.Buttons;
			rollLanesPending |= note.Buttons;
			laneCycleTime = GameplayState.SongTime;
		}
	}

	public override void ResetSongState() {
		base.ResetSongState();
		accentHitCount = 0;
		ghostHitCount = 0;
	}

	/// <summary>
	/// Handles pads struck with no matching note, tested in order. Strikes wholly on lane pads
	/// count as lane hits, and one kick per double lane is free. A lefty player holding red and
	/// green cymbal is forgiven either one. Anything else ends the lane, breaks the combo and
	/// counts an overhit.
	/// </summary>
	private void HandleOverhit(ushort pads) {
		if (isBotActive) {
			return;
		}
		if ((pads & rollLanes) == pads) {
			RegisterLaneHit(pads);
			laneOverhitCount = 0u;
			return;
		}
		if (rollLanes != 0 && isDoubleLane && !laneKickUsed && (pads & KicksMask) != 0) {
			laneKickUsed = true;
			laneOverhitCount = 0u;
			return;
		}
		if (leftyFlip && (inputBits & RedPadBit) == RedPadBit && (inputBits & GreenCymbalBit) == GreenCymbalBit && pads != 0 && (pads & leftyForgivenPads) != 0u) {
			return;
		}
		ResetLaneState();
		BreakCombo(true);
		overhitCount++;
	}

	/// <summary>
	/// Mirrors a lefty kit: red and green swap, yellow and blue swap, the yellow and blue cymbals
	/// swap, and green cymbal and kick stay. Bits 256 and 512 are dropped. Example: 18 (yellow plus
	/// yellow cymbal) becomes 36.
	/// </summary>
	private ushort ApplyLeftyFlip(ushort pads) {
		ushort flipped = 0;
		if ((pads & 8) != 0) { flipped |= 1; }
		if ((pads & 2) != 0) { flipped |= 4; }
		if ((pads & 4) != 0) { flipped |= 2; }
		if ((pads & 1) != 0) { flipped |= 8; }
		if ((pads & 64) != 0) { flipped |= 64; }
		if ((pads & 16) != 0) { flipped |= 32; }
		if ((pads & 32) != 0) { flipped |= 16; }
		if ((pads & 128) != 0) { flipped |= 128; }
		return flipped;
	}

	protected override void Awake()
	{
		rollLanes = 0;
		rollLanesPending = 0;
		isDoubleLane = false;
		lastLaneHitTime = 0d;
		laneEndTime = 0d;
		laneCycleTime = 0d;
		laneOverhitCount = 0u;
		nonLaneHitCount = 0u;
		laneKickUsed = false;
		laneEnded = false;
		// Threshold and lefty flag are read from the profile before base.Awake runs.
		velocityThreshold = (uint)((NumericGameSetting<int>)profile.MIDIDynamicsThreshold).CurrentValue;
		padVelocities.ResetAll();
		leftyFlip = profile.leftyFlip.GetBoolValue;
		base.Awake();
		GetBigMashLogic = true;
		// Angled rendering gets the narrower dead zones: 0.04 and 0.025 instead of 0.085 and
		// 0.0375.
		if (renderAtAngle) {
			PRIV_DEAD_ZONE_WINDOW = 0.04f;
			NEXT_NOTE_DEAD_ZONE = 0.025f;
			trackSidebarLeft.UpdateModeColor(SidebarMode.PrecisionMode);
			trackSidebarRight.UpdateModeColor(SidebarMode.PrecisionMode);
		}
		else {
			PRIV_DEAD_ZONE_WINDOW = 0.085f;
			NEXT_NOTE_DEAD_ZONE = 0.0375f;
		}
		USE_COMBO_RAINBOW_LOGIC = false;
		useDigitalInput = inputHub.AllButtonMapsBound();
		isProDrums = profile.instrument == Chart.InstrumentType.ProDrums;
	}

	private void ProcessInputHits() {
		ushort hitPads = 0;
		ChartNote activationNote = null;
		if (activeNoteCount > 0) {
			foreach (ChartNote chordRoot in StrikeCore.EnumerableRanges.EnumerateRange<ChartNote>(activeNotes, 0, activeNoteCount - 1)) {
				if (chordRoot == null) continue;
				double difference = chordRoot.Time - GameplayState.SongTime;
				ChartNote.ChordEnumerator chord = chordRoot.Chord.GetEnumerator();
				while (chord.MoveNext()) {
					ChartNote childNote = chord.Current;
					if (childNote.IsForced) {
						continue;
					}
					if ((childNote.Flags & ChartNote.NoteFlags.DRUM_ACTIVATION) != 0) {
						activationNote = childNote;
					}
					// (inputBits ^ hitPads) & inputBits is the input not yet consumed, so each
					// struck pad hits only the first overlapping note in order. Example: one
					// yellow strike with yellow notes in two active chords hits only the first.
					if (((inputBits ^ hitPads) & inputBits & childNote.Buttons) != 0) {
						hitPads |= childNote.Buttons;
						if (!inputHub.IsBot() && canActivateStarPower & childNote.IsDrumActivation) {
							ActivateStarPower();
						}
						// RegisterLaneHit runs before BeginLane, so a brand-new lane starts with
						// all of its pads still pending.
						if ((childNote.Flags & (ChartNote.NoteFlags.DRUMS_LANE | ChartNote.NoteFlags.DRUMS_LANE_DOUBLE)) != 0) {
							laneOverhitCount = 0u;
							nonLaneHitCount = 0u;
							RegisterLaneHit(childNote.Buttons);
							BeginLane(childNote);
						}
						deltaNoteTime = (float)difference;
						RecordHitTiming();
						ProcessNoteHit(childNote);
					}
				}
			}
		}
		// An ended lane lingers for LaneEndTimeout (0.5) after its end note, then clears.
		if (GameplayState.SongTime - laneEndTime > LaneEndTimeout && rollLanes != 0 && laneEnded) {
			ResetLaneState();
		}
		// A double lane must strike every lane pad within LaneCycleTimeout (0.75) of the last
		// completed cycle; if it doesn't, the combo breaks and the lane clears.
		if (GameplayState.SongTime - laneCycleTime > LaneCycleTimeout && rollLanes != 0 && isDoubleLane && !laneEnded) {
			BreakCombo(true);
			ResetLaneState();
		}
		// With leftover input and an activation note not yet handled, that note is hit in place of
		// an overhit.
		if (activationNote != null && !activationNote.ForcedHopo && canActivateStarPower && (inputBits ^ hitPads) != 0 && isSongPlaying) {
			if ((activationNote.Flags & (ChartNote.NoteFlags.DRUMS_LANE | ChartNote.NoteFlags.DRUMS_LANE_DOUBLE)) != 0) {
				laneOverhitCount = 0u;
				nonLaneHitCount = 0u;
				RegisterLaneHit(activationNote.Buttons);
				BeginLane(activationNote);
			}
			ProcessNoteHit(activationNote);
			return;
		}
		// Leftover bits are those set in exactly one of inputBits and hitPads.
		if ((inputBits ^ hitPads) != 0 && isSongPlaying) {
			HandleOverhit((ushort)(inputBits ^ hitPads));
		}
	}

	protected override void Update()
	{
		base.Update();
		// Blocks input from the start of loading until notes become active.
		if (blockInputWhileLoading && gameManager.isLoadingSong && !isInputBlocked)
		{
			isInputBlocked = true;
		}
		else if (isInputBlocked && activeNoteCount != 0)
		{
			isInputBlocked = false;
		}
		if (isBotActive)
		{
			BassAudioManager.Instance.SetInstrumentVolumeLevel(Chart.InstrumentType.Drums, false, 0.15f);
		}
		else if (isFreePlayMode)
		{
			BassAudioManager.Instance.SetInstrumentVolumeLevel(Chart.InstrumentType.Drums, true, -1f);
		}
		// While loading, blocked, or idle with no notes, strikes only play freestyle sounds. The
		// bot plays them alongside note processing, while a human player's strikes only go through
		// ProcessInputHits.
		if (gameManager.isLoadingSong || isInputBlocked || (activeNoteCount == 0 && !isSongPlaying))
		{
			PlayFreestyleSounds();
			return;
		}
		if (isBotActive)
		{
			PlayFreestyleSounds();
			ProcessInputHits();
			return;
		}
		ProcessInputHits();
	}

	/// <summary>
	/// Converts seconds to milliseconds, applies the quadratic for the render mode and converts
	/// back. Example: i = 0.01 with renderAtAngle gives 13 - (-0.44 × 12.4805915) ≈ 18.49 ms, about
	/// 0.0185; i = 0 without it gives -0.02.
	/// </summary>
	protected override float ComputeHitOffset(float i) {
		i *= 1000f;
		if (renderAtAngle) {
			return (float)(13.0 - (-0.04 * i - 0.0004 * Math.Pow(i, 2)) * 12.4805915) / 1000f;
		}
		return (float)(-20.0 + (0.0110924369747899 * i - 2.628539e-05 * Math.Pow(i, 2)) * 170.0) / 1000f;
	}

	/// <summary>
	/// Several cases turn a miss into a hit, tried in order: an activation note while star power
	/// can activate; a lane note within the forgiveness count; a double-lane note joining an active
	/// lane; a lane note within LaneHitGrace (0.075) of the last lane hit.
	/// </summary>
	public override void MissNote(ChartNote note) {
		if (canActivateStarPower && note.IsDrumActivation) {
			ProcessNoteHit(note);
			return;
		}
		if ((note.Buttons & rollLanes) != 0) {
			// Example: on a single lane, two missed lane notes are forgiven and the third falls
			// through to the checks below, unless a real lane hit reset the count first.
			if (laneOverhitCount < (isDoubleLane ? DoubleLaneOverhits : SingleLaneOverhits)) {
				laneOverhitCount++;
				ProcessNoteHit(note);
				return;
			}
		}
		if ((note.Flags & ChartNote.NoteFlags.DRUMS_LANE_DOUBLE) != 0 && rollLanes != 0 && (rollLanes & note.Buttons) == 0) {
			BeginLane(note);
			laneOverhitCount++;
			ProcessNoteHit(note);
			return;
		}
		if ((note.Buttons & rollLanes) != 0 && GameplayState.SongTime - lastLaneHitTime < LaneHitGrace) {
			ProcessNoteHit(note);
			return;
		}
		// Only non-kick misses end a lane, so a missed kick leaves a roll running.
		if ((note.Buttons & KicksMask) == 0) { // not kick notes
			ResetLaneState();
		}
		base.MissNote(note);
		int stream = BassAudioManager.GetDrumStemIndex(BassAudioManager.Instance.GetStemCount(Chart.InstrumentType.Drums), note.IsDrumTom, note.IsDrumCymbal, note.Buttons == KickBit, note.IsDrumSnare);
		if (!isBotActive) {
			BassAudioManager.Instance.SetStemVolumeLevel(stream, false, -1f);
		}
	}

	protected override void PlayAsBot() {
		inputBits = 0;
		if (activeNoteCount == 0) {
			return;
		}
		// Presses every pad of the first active chord only; ghost velocities are set just under
		// the threshold and accents at 127.
		ChartNote.ChordEnumerator chord = activeNotes[0].Chord.GetEnumerator();
		while (chord.MoveNext()) {
			ChartNote childNote = chord.Current;
			inputBits |= childNote.Buttons;
			if (childNote.IsDrumAccent || childNote.IsDrumGhost) {
				int velocity = childNote.IsDrumGhost ? (int)velocityThreshold - 1 : (childNote.IsDrumAccent ? 127 : 0);
				// Stored under the pad that plays the note, which the lefty flip mirrors.
				switch (leftyFlip ? ApplyLeftyFlip(childNote.Buttons) : childNote.Buttons) {
					case 1: padVelocities.Lane1Velocity = velocity; break;
					case 2: padVelocities.Lane2Velocity = velocity; break;
					case 4: padVelocities.Lane3Velocity = velocity; break;
					case 8: padVelocities.Lane4Velocity = velocity; break;
					case 128: padVelocities.Lane8Velocity = velocity; break;
					case 32: padVelocities.Lane6Velocity = velocity; break;
					case 64: padVelocities.Lane7Velocity = velocity; break;
					case 16: padVelocities.Lane5Velocity = velocity; break;
				}
			}
		}
	}

	protected override void AddStarPower(float amount, bool notify) {
		// When the meter crosses 0.5 upward while star power is inactive, fills that start too
		// soon are disabled before the amount is added.
		if (starPowerAmount < 0.5f && starPowerAmount + amount >= 0.5f && !isStarPowerActive) {
			UnflagPassedNotes(GameplayState.SongTime);
		}
		base.AddStarPower(amount, notify);
	}

	/// <summary>
	/// Example: with rollLanes 3, a hit on 1 leaves pending 2, then a hit on 2 leaves 0, which
	/// completes the cycle, restarts laneCycleTime and refills pending to 3.
	/// </summary>
	private void RegisterLaneHit(ushort lanes) {
		lastLaneHitTime = GameplayState.SongTime;
		rollLanesPending &= (ushort)~lanes;
		if (rollLanesPending == 0) {
			laneCycleTime = GameplayState.SongTime;
			rollLanesPending = rollLanes;
		}
	}

	protected override void ReadPlayerInput() {
		if (!inputEnabled) {
			return;
		}
		if (profile.isRemotePlayer) {
			return;
		}
		rawPadHits = 0;
		inputBits = 0;
		if (useDigitalInput) {
			bool blue = inputHub.RewiredPlayer.GetButton(3);
			bool yellow = inputHub.RewiredPlayer.GetButton(2);
			bool green = inputHub.RewiredPlayer.GetButton(0);
			bool red = inputHub.RewiredPlayer.GetButton(1);
			bool tomModifier = inputHub.RewiredPlayer.GetButton(40);
			bool cymbalModifier = inputHub.RewiredPlayer.GetButton(41);
			bool yellowCymbal = inputHub.RewiredPlayer.GetButton(42);
			bool blueCymbal = inputHub.RewiredPlayer.GetButton(43);
			ushort pressed = 0;
			// With both modifiers held and more than one pad, the dedicated cymbal buttons become
			// cymbal bits and cancel the cymbal modifier for this frame. Example: red plus yellow
			// cymbal gives padCount 2 and greenCount 0, so pressed is 16, and red then adds 1 for
			// 17.
			if (tomModifier & cymbalModifier) {
				int padCount = (red ? 1 : 0) + (yellow | yellowCymbal ? 1 : 0) + (blue | blueCymbal ? 1 : 0);
				int greenCount = (!green && (yellowCymbal | blueCymbal)) ? 0 : 1;
				if (padCount + greenCount > 1) {
					if (yellowCymbal) {
						pressed |= 16;
						yellow = false;
						cymbalModifier = false;
					}
					if (blueCymbal) {
						pressed |= 32;
						blue = false;
						cymbalModifier = false;
					}
					if (!(yellowCymbal | blueCymbal)) {
						pressed |= 64;
						green = false;
						cymbalModifier = false;
					}
				}
			}
			// The colored buttons are toms when the tom modifier is held or the cymbal modifier is
			// not; a remaining cymbal modifier makes them cymbals, so both kinds can be set.
			if (tomModifier || !cymbalModifier) {
				if (red) { pressed |= 1; }
				if (yellow) { pressed |= 2; }
				if (blue) { pressed |= 4; }
				if (green) { pressed |= 8; }
			}
			if (cymbalModifier) {
				if (yellow) { pressed |= 16; }
				if (blue) { pressed |= 32; }
				if (green) { pressed |= 64; }
			}
			// Keeps only pads newly pressed since the last frame. Example: previous 3 and pressed
			// 7 give 4.
			inputBits = (ushort)(pressed ^ (previousButtons & pressed));
			previousButtons = pressed;
		} else {
			// Analog pads fire on press and record their velocity at the same moment.
			if (inputHub.RewiredPlayer.GetButtonDown(1)) {
				padVelocities.Lane1Velocity = ReadPadVelocity(1);
				inputBits |= 1;
			}
			if (inputHub.RewiredPlayer.GetButtonDown(2)) {
				padVelocities.Lane2Velocity = ReadPadVelocity(2);
				inputBits |= 2;
			}
			if (inputHub.RewiredPlayer.GetButtonDown(3)) {
				padVelocities.Lane3Velocity = ReadPadVelocity(3);
				inputBits |= 4;
			}
			if (inputHub.RewiredPlayer.GetButtonDown(0)) {
				padVelocities.Lane4Velocity = ReadPadVelocity(0);
				inputBits |= 8;
			}
			if (inputHub.RewiredPlayer.GetButtonDown(37)) {
				padVelocities.Lane5Velocity = ReadPadVelocity(37);
				inputBits |= 16;
			}
			if (inputHub.RewiredPlayer.GetButtonDown(38)) {
				padVelocities.Lane6Velocity = ReadPadVelocity(38);
				inputBits |= 32;
			}
			if (inputHub.RewiredPlayer.GetButtonDown(39)) {
				padVelocities.Lane7Velocity = ReadPadVelocity(39);
				inputBits |= 64;
			}
		}
		// Flipped before rawPadHits is taken, so freestyle sounds and note matching both use the
		// mirrored pads.
		if (leftyFlip) {
			inputBits = ApplyLeftyFlip(inputBits);
		}
		rawPadHits = inputBits;
		// Outside pro drums, cymbals fold onto the tom of the same color (16→2, 32→4, 64→8), so 17
		// becomes 3.
		if (!isProDrums) {
			inputBits = (ushort)((inputBits & LowNibbleMask) | ((inputBits & CymbalPadsMask) >> 3));
		}
		// The kick, from either of two actions, is added after the flip and the fold, to both bit
		// sets.
		if (inputHub.RewiredPlayer.GetButtonDown(4) || inputHub.RewiredPlayer.GetButtonDown(24)) {
			inputBits |= 128;
			rawPadHits |= 128;
		}
	}

	private int ReadPadVelocity(int actionId) {
		float axis = inputHub.RewiredPlayer.GetAxis(actionId);
		if (((NumericGameSetting<int>)profile.velocitySensitivity).CurrentValue == -1) {
			return -1;
		}
		// Maps axis 0.5–1 onto 0–127 with Math.Round's round-half-to-even: 1.0 gives 127, and 0.75
		// gives 63.5, which rounds to 64.
		return (int)Math.Round((double)((axis - 0.5f) * 2f * 127f), 0);
	}

	protected override void ScoreNote(ChartNote note, int points = PointsPerNote) {
		if (note.HasWhiteOrOpenFret) {
			// Adds 15 to the points for a white or open note, then doubles it for a special hit.
			// Example: 50 + 15 = 65, or 130 when special.
			points += LowNibbleMask;
		}
		if (note.IsSpecial) {
			points *= 2;
		}
		base.ScoreNote(note, points);
	}

	private void PlayFreestyleSounds() {
		if (!inputEnabled) {
			return;
		}
		// Plays one sound per bit in rawPadHits, so cymbals keep their own sounds even when folded
		// for scoring.
		PlayFreestylePad(8, SoundEffect.FreestyleTom3, padVelocities.Lane4Velocity);
		PlayFreestylePad(2, SoundEffect.FreestyleTom1, padVelocities.Lane2Velocity);
		PlayFreestylePad(4, SoundEffect.FreestyleTom2, padVelocities.Lane3Velocity);
		PlayFreestylePad(1, SoundEffect.FreestyleSnare, padVelocities.Lane1Velocity);
		PlayFreestylePad(64, SoundEffect.FreestyleCymbal3, padVelocities.Lane7Velocity);
		PlayFreestylePad(16, SoundEffect.FreestyleCymbal1, padVelocities.Lane5Velocity);
		PlayFreestylePad(32, SoundEffect.FreestyleCymbal2, padVelocities.Lane6Velocity);
		PlayFreestylePad(128, SoundEffect.FreestyleKick, padVelocities.Lane8Velocity);
	}

	private void PlayFreestylePad(ushort pad, SoundEffect sound, int velocity) {
		if ((rawPadHits & pad) == 0) {
			return;
		}
		// A velocity of -1 (none read) plays at the full 127.
		BassAudioManager.Instance.PlaySound(sound, (short)(velocity < 0 ? 127 : velocity));
	}

	private int GetLaneVelocity(ChartNote note) {
		// The velocity of the pad struck, which the lefty flip mirrors onto the note's lane.
		switch (leftyFlip ? ApplyLeftyFlip(note.Buttons) : note.Buttons) {
			case 1: return padVelocities.Lane1Velocity;
			case 2: return padVelocities.Lane2Velocity;
			case 4: return padVelocities.Lane3Velocity;
			case 8: return padVelocities.Lane4Velocity;
			case 128: return padVelocities.Lane8Velocity;
			case 16: return padVelocities.Lane5Velocity;
			case 32: return padVelocities.Lane6Velocity;
			case 64: return padVelocities.Lane7Velocity;
			// Buttons with more than one bit, or an unlisted bit, fall back to Lane1Velocity.
			default: return padVelocities.Lane1Velocity;
		}
	}

	public void UnflagPassedNotes(double time) {
		foreach (DrumFill fill in drumFills) {
			if (fill.Time > time + FillLookAhead) {
				return;
			}
			// A fill is disabled when it starts sooner than its own Length lead time or within
			// FillMinGap (0.25 s) from now. Fills further out than FillLookAhead stop the scan, so
			// drumFills must be in time order.
			if (fill.Time < time + fill.Length * 1f || fill.Time < time + FillMinGap) {
				fill.IsActive = false;
				// Clearing the flag stops ProcessInputHits from picking this note as the
				// activation note.
				fill.ActivationNote.Flags &= ~ChartNote.NoteFlags.DRUM_ACTIVATION;
			}
		}
	}

	/// <summary>
	/// Per-lane velocities, where -1 means none; ResetAll sets all eight back to -1.
	/// </summary>
	private struct PadVelocities
	{
		public int Lane1Velocity;
		public int Lane2Velocity;
		public int Lane3Velocity;
		public int Lane4Velocity;
		public int Lane8Velocity;
		public int Lane5Velocity;
		public int Lane6Velocity;
		public int Lane7Velocity;
		public void ResetAll() {
			Lane1Velocity = Lane2Velocity = Lane3Velocity = Lane4Velocity = -1;
			Lane8Velocity = Lane5Velocity = Lane6Velocity = Lane7Velocity = -1;
		}
	}
}
