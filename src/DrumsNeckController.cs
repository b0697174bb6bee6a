/*
 * Drives a drum highway's lane visuals from the notes that are hit and from the live pad mask.
 * Hits go through ApplyFretState, which flashes the fret, hit, ghost or accent animators, plays
 * lane particles, and replays release and mute animators for chord members. Pad presses go through
 * SetFretMask, which prepares frets and releases them after a short coroutine delay. Both paths
 * mirror button bits when flipped and map bits onto lane indices. Awake can switch particle
 * emission off, and Start assigns colours before play.
 */
using System.Collections;
using UnityEngine;

public class DrumsNeckController : BaseNeckController
{
	public Animator[] ReleaseAnimators;

	[SerializeField]
	private OpenHitAnimator openHitAnimator;

	[SerializeField]
	private ParticleSystem[] noteParticles;

	[SerializeField]
	private ParticleSystem[] accentParticles;

	public Animator[] GhostAnimators;

	public Animator[] AccentAnimators;

	/// <summary>
	/// Mask after mirroring; SetFretMask compares against it to skip repeated identical masks.
	/// </summary>
	private ushort lastFretMask;

	/// <summary>
	/// Only consulted for the open-hit flash; lane hits ignore it.
	/// </summary>
	private bool lanesHidden;

	private bool flipped;

	private ParticleSystem.MinMaxGradient specialParticleColor;

	private ParticleSystem.MinMaxGradient noteParticleColor;

	/// <summary>
	/// One shared instance, reused by every ReleaseAfterDelay coroutine.
	/// </summary>
	private readonly YieldInstruction releaseDelay = new WaitForSeconds(0.033f);

	public override void ApplyFretState(ChartNote note, bool includeChord, bool starPower)
	{
		ushort buttons;
		if (includeChord)
		{
			ChartNote.ChordEnumerator chordEnumerator = note.Chord.GetEnumerator();
			while (chordEnumerator.MoveNext())
			{
				ChartNote chordNote = chordEnumerator.Current;
				// Open notes (128) keep lane 4, so the mute animator at index 4 is used for them.
				int lane = 4;
				ushort chordButtons = chordNote.Buttons;
				if (flipped)
				{
					chordButtons = MirrorBits(chordButtons);
				}
				if (chordButtons != 128)
				{
					lane = 0;
					while (true)
					{
						if (lane >= FretAnimators.Length)
						{
							break;
						}
						// When any of bits 4–6 is set the whole value shifts down by 3, so 0x20
						// becomes lane 2.
						int laneBits = (((chordButtons & 0x70) != 0) ? (chordButtons >> 3) : chordButtons);
						int laneBit = 1 << lane;
						if ((laneBits & laneBit) != 0)
						{
							ReleaseAnimators[lane].Restart();
							break;
						}
						lane++;
					}
				}
				// Runs for every chord note, open or not, with the lane found above.
				MuteAnimators[lane].Restart();
			}
		}
		buttons = note.Buttons;
		if (flipped)
		{
			buttons = MirrorBits(buttons);
		}
		// Tests the unmirrored value; 128 mirrors to itself, so this matches the flipped case.
		if (note.Buttons == 128)
		{
			if ((bool)GameSettings.HitEffects && !lanesHidden)
			{
				openHitAnimator.Restart(false);
			}
			for (int i = 0; i < FretAnimators.Length; i++)
			{
				FretAnimators[i].ApplyState(false, true);
			}
			return;
		}
		for (int i = 0; i < FretAnimators.Length; i++)
		{
			// Folds bits 4–6 onto lanes 1–3: 0x40 gives (0x40>>3)=8, lane 3. It agrees with the
			// chord mapping for the single-bit values.
			int laneBits = ((buttons & 0xF) | ((buttons & 0x70) >> 3));
			int laneBit = 1 << i;
			if ((laneBits & laneBit) != 0)
			{
				FretAnimators[i].ApplyState(false, false);
				if ((bool)GameSettings.HitEffects)
				{
					// Accent wins over ghost when both flags are set; accents also fire their own
					// particle burst.
					if (note.IsSpecial && note.IsDrumAccent)
					{
						AccentAnimators[i].Restart(starPower);
						accentParticles[i].Play();
					}
					else if (note.IsSpecial && note.IsDrumGhost)
					{
						GhostAnimators[i].Restart(starPower);
					}
					else
					{
						HitAnimators[i].Restart(starPower);
					}
					// MainModule is a struct view, so assigning startColor through this copy still
					// updates the particle system.
					ParticleSystem.MainModule main = noteParticles[i].main;
					if (starPower)
					{
						main.startColor = specialParticleColor;
					}
					else
					{
						main.startColor = noteParticleColor;
					}
					noteParticles[i].Play();
				}
			}
		}
	}

	public override void HideAllLanes()
	{
		// Assumes every per-lane array is at least as long as FretAnimators. lanesHidden is only
		// set when there is at least one lane.
		for (int i = 0; i < FretAnimators.Length; i++)
		{
			FretAnimators[i].gameObject.SetActive(false);
			ReleaseAnimators[i].gameObject.SetActive(false);
			noteParticles[i].gameObject.SetActive(false);
			accentParticles[i].gameObject.SetActive(false);
			lanesHidden = true;
			HitAnimators[i].gameObject.SetActive(false);
			MuteAnimators[i].gameObject.SetActive(false);
			GhostAnimators[i].gameObject.SetActive(false);
			AccentAnimators[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Swaps single bits 1↔8, 2↔4 and 16↔32, sends 64 to 1 and keeps 128. Any other value,
	/// including a mask with several bits, returns 0.
	/// </summary>
	protected ushort MirrorBits(ushort buttons)
	{
		switch (buttons)
		{
		case 1:
			return 8;
		case 2:
			return 4;
		case 4:
			return 2;
		case 8:
			return 1;
		case 128:
			return 128;
		case 16:
			return 32;
		case 32:
			return 16;
		case 64:
			return 1;
		default:
			return 0;
		}
	}

	private IEnumerator ReleaseAfterDelay(BaseFretAnimator fret)
	{
		yield return releaseDelay;
		fret.Release();
	}

	public override void EnableFlipped()
	{
		flipped = true;
	}

	protected override IEnumerator WaitForStrumRelease()
	{
		// Applies each fret in turn with a 0.1 s pause between them, so lane 3 changes about 0.3 s
		// after lane 0.
		for (int i = 0; i < FretAnimators.Length; i++)
		{
			FretAnimators[i].ApplyState(false, false);
			yield return new WaitForSeconds(0.1f);
		}
	}

	public override void OnPlayStopped()
	{
	}

	public override void OnPauseChanged(bool paused)
	{
	}

	public override void OnFretLevel(ushort level)
	{
	}

	public override void SetFretMask(ushort mask)
	{
		if (flipped)
		{
			mask = MirrorBits(mask);
		}
		if (mask == lastFretMask)
		{
			return;
		}
		// The open bit puts every fret in the open state, and any lane bits in the same mask are
		// handled afterwards.
		if ((mask & 0x80) != 0)
		{
			for (int i = 0; i < FretAnimators.Length; i++)
			{
				FretAnimators[i].ApplyState(false, true);
			}
		}
		for (int i = 0; i < FretAnimators.Length; i++)
		{
			int laneBits = ((mask & 0xF) | ((mask & 0x70) >> 3));
			int laneBit = 1 << i;
			if ((laneBits & laneBit) != 0)
			{
				// Each pressed lane is prepared now and released 0.033 s later by its own
				// coroutine.
				FretAnimators[i].PrepareFrets();
				StartCoroutine(ReleaseAfterDelay(FretAnimators[i]));
			}
		}
		lastFretMask = mask;
	}

	private void Start()
	{
		openHitAnimator.highlightColor = GuitarColors.HitHighlight;
		openHitAnimator.flashColor = GuitarColors.OpenHit;
		Animator[] array = HitAnimators;
		foreach (Animator animator in array)
		{
			animator.normalColor = GuitarColors.HitNormal;
			animator.highlightColor = GuitarColors.HitHighlight;
		}
		Animator[] array2 = ReleaseAnimators;
		foreach (Animator animator in array2)
		{
			animator.normalColor = GuitarColors.Release;
		}
		specialParticleColor = new ParticleSystem.MinMaxGradient(GuitarColors.SpecialParticle);
		noteParticleColor = new ParticleSystem.MinMaxGradient(GuitarColors.NoteParticle);
		ParticleSystem[] array3 = noteParticles;
		foreach (ParticleSystem particles in array3)
		{
			ParticleSystem.MainModule main = particles.main;
			main.startColor = noteParticleColor;
		}
	}

	private void Awake()
	{
		// Without the global instance the particle settings are left as authored.
		if (GlobalVariables.Instance == null)
		{
			return;
		}
		if (!(bool)GameSettings.EnableParticles)
		{
			ParticleSystem[] array = noteParticles;
			foreach (ParticleSystem particles in array)
			{
				ParticleSystem.EmissionModule emission = particles.emission;
				emission.enabled = false;
			}
			array = accentParticles;
			foreach (ParticleSystem particles in array)
			{
				ParticleSystem.EmissionModule emission = particles.emission;
				emission.enabled = false;
			}
		}
	}
}
