/*
 * Holds the note data for a chart. ChartNote stores one note's time, tick, length, fret button
 * bits, play mode and flag bits, and answers mode and flag queries from them. Notes in one chord
 * are linked through ChildNote and SiblingNote. ChordEnumerator walks those links so ChordButtons
 * and ChordCount can combine the whole chord. DualNote pairs a primary note with an optional
 * secondary, ChartTrack carries a track's timing bounds, title and sections, and SectionMarker
 * holds a named span with start and end times.
 */
using CHNet.Shared.Serializable;
using System;
using System.Collections.Generic;

using UnityEngine;


public class ChartNote : ChartElement
{
	private bool isIgnored;
	/// <summary>
	/// Start of the second chain ChordEnumerator walks, after the ChildNote chain; from the root it
	/// follows SiblingNote to each further sibling.
	/// </summary>
	public ChartNote SiblingNote;
	/// <summary>
	/// Start of the first chain ChordEnumerator walks; each child's own ChildNote leads to the next
	/// child.
	/// </summary>
	public ChartNote ChildNote;
	private float length;
	private uint tick;
	private int order;
	public bool ForcedHopo;
	public bool ForcedStrum;
	public bool IsSpecial;
	public bool IsLinked;
	public bool IsTrill;
	public TrackNote.PlayMode Mode;
	private ushort buttons;
	private float time;
	public ChartNote.NoteFlags Flags;

	public bool IsIgnored
	{
		get
		{
			return this.isIgnored;
		}
		set
		{
			this.isIgnored = value;
		}
	}

	public float Time
	{
		get
		{
			return this.time;
		}
		set
		{
			this.time = value;
		}
	}

	public ushort Buttons
	{
		get
		{
			return this.buttons;
		}
		set
		{
			this.buttons = value;
		}
	}

	public uint Tick
	{
		get
		{
			return this.tick;
		}
		set
		{
			this.tick = value;
		}
	}

	public int Order
	{
		get
		{
			return this.order;
		}
		set
		{
			this.order = value;
		}
	}

	public float Length
	{
		get
		{
			return this.length;
		}
		set
		{
			this.length = value;
		}
	}

	/// <summary>
	/// Starts at -1, and neither constructor sets it, so a copied note also starts at -1.
	/// </summary>
	public int SourceIndex = -1;

	public bool HasExtraFlags()
	{
		// Clears STAR_POWER and SOLO_END, then tests for more than 1, so CHORD alone doesn't count
		// either. For example, CHORD|STAR_POWER (17) masks to 1 and gives false, while DISJOINT
		// (2) gives true.
		return (uint)(this.Flags & ~(NoteFlags.STAR_POWER | NoteFlags.SOLO_END)) > 1u;
	}

	public float EndTime
	{
		get
		{
			return this.Time + this.Length;
		}
	}

	public bool HasExtendedSustain
	{
		get
		{
			return (this.Flags & NoteFlags.EXTENDED_SUSTAIN) != NoteFlags.NONE;
		}
	}

	public bool HasColoredFret
	{
		get
		{
			// Mask 15 covers the four lowest button bits, B1, B2, B3 and W1.
			return (this.Buttons & 15u) != 0;
		}
	}

	public bool IsStrum
	{
		get
		{
			return this.Mode == TrackNote.PlayMode.Strum;
		}
	}

	public bool IsHopo
	{
		get
		{
			return this.Mode == TrackNote.PlayMode.Hopo;
		}
	}

	public bool IsDrumAccent
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.DRUMS_ACCENT) != NoteFlags.NONE;
		}
	}

	public bool IsHopoOrTap
	{
		get
		{
			return this.IsHopo || this.IsTap;
		}
	}

	public bool HasNonSoloEndFlags()
	{
		// SOLO_END alone (128) masks to 0 and gives false, while SOLO_END|CHORD (129) masks to 1
		// and gives true.
		return (this.Flags & ~ChartNote.NoteFlags.SOLO_END) !=
			NoteFlags.NONE;
	}

	public bool IsForced
	{
		get
		{
			return this.ForcedHopo || this.ForcedStrum;
		}
	}

	public bool IsChord
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.CHORD) != NoteFlags.NONE;
		}
	}

	public bool IsStarPowerEnd
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.STAR_POWER_END) != NoteFlags.NONE;
		}
	}

	public bool IsDrumSnare
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.DRUMS_SNARE) !=
				NoteFlags.NONE;
		}
	}

	public bool IsDrumTom
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.DRUMS_TOM) !=
				NoteFlags.NONE;
		}
	}

	public bool IsDrumActivation
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.DRUM_ACTIVATION) !=
				NoteFlags.NONE;
		}
	}

	public bool HasStarPower
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.STAR_POWER) !=
				NoteFlags.NONE;
		}
	}

	public bool IsSoloEnd
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.SOLO_END) !=
				NoteFlags.NONE;
		}
	}

	public bool IsTap
	{
		get
		{
			return this.Mode == TrackNote.PlayMode.Tap;
		}
	}

	public bool IsDrumGhost
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.DRUMS_GHOST) !=
				NoteFlags.NONE;
		}
	}

	public bool IsDrumCymbal
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.DRUMS_CYMBAL) !=
				NoteFlags.NONE;
		}
	}

	public bool HasWhiteOrOpenFret
	{
		get
		{
			// Mask 112 is 16+32+64, the W2, W3 and Open bits.
			return (this.Buttons & 112u) != 0;
		}
	}

	public ChartNote.ChordEnumerator Chord
	{
		get
		{
			// Each read builds a new enumerator positioned on this note, so separate reads never
			// share progress.
			return new ChartNote.ChordEnumerator(this);
		}
	}

	public bool IsDisjoint
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.DISJOINT) != NoteFlags.NONE;
		}
	}

	public bool IsSoloBegin
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.SOLO_BEGIN) != NoteFlags.NONE;
		}
	}

	public bool IsSlave
	{
		get
		{
			return (this.Flags & ChartNote.NoteFlags.SLAVE) != NoteFlags.NONE;
		}
	}

	public ChartNote.ChordEnumerator GetChordEnumerator()
	{
		return new ChartNote.ChordEnumerator(this);
	}

	public float GetEndTime()
	{
		return this.Time + this.Length;
	}

	public ushort ChordButtons
	{
		get
		{
			ushort chordButtons = 0;
			// The enumerator is a mutable struct, so it is held in a local; MoveNext must keep
			// advancing that same copy.
			ChartNote.ChordEnumerator enumerator = this.Chord.GetEnumerator();
			while (enumerator.MoveNext())
			{
				ChartNote note = enumerator.Current;
				// The root is included, so a root with buttons 1 and one linked note with buttons
				// 4 give 5.
				chordButtons |= note.Buttons;
			}
			return chordButtons;
		}
	}

	public int ChordCount
	{
		get
		{
			int count = 0;
			ChartNote.ChordEnumerator enumerator = this.Chord.GetEnumerator();
			while (enumerator.MoveNext())
			{
				count++;
			}
			// Always at least 1, because the enumerator yields the root itself last.
			return count;
		}
	}

	public ChartNote(float time, float length, ushort buttons,
		TrackNote.PlayMode mode,
		ChartNote.NoteFlags flags, uint tick, int order)
	{
		this.time = time;
		this.length = length;
		this.buttons = buttons;
		this.Mode = mode;
		this.Flags = flags;
		this.tick = tick;
		this.order = order;
	}

	/// <summary>
	/// Copies only the timing, button, mode, flag, tick and order fields. The copy has no ChildNote
	/// or SiblingNote, so its chord is just itself.
	/// </summary>
	public ChartNote(ChartNote other)
	{
		this.time = other.time;
		this.length = other.length;
		this.buttons = other.buttons;
		this.Mode = other.Mode;
		this.Flags = other.Flags;
		this.tick = other.tick;
		this.order = other.order;
	}

	[Flags]
	public enum FretButtons : ushort
	{
		None = 0,
		B1 = 1,
		B2 = 2,
		B3 = 4,
		W1 = 8,
		W2 = 16,
		W3 = 32,
		Open = 64
	}

	[Flags]
	public enum NoteFlags : uint
	{
		NONE = 0u,
		CHORD = 1u,
		DISJOINT = 2u,
		SLAVE = 4u,
		EXTENDED_SUSTAIN = 8u,
		STAR_POWER = 16u,
		STAR_POWER_END = 32u,
		SOLO_BEGIN = 64u,
		SOLO_END = 128u,
		DRUM_ACTIVATION = 256u,
		DRUMS_DISCO = 512u,
		DRUMS_LANE = 1024u,
		DRUMS_LANE_DOUBLE = 2048u,
		DRUMS_LANE_END = 4096u,
		DRUMS_FLAM = 8192u,
		DRUMS_GHOST = 16384u,
		DRUMS_ACCENT = 32768u,
		DRUMS_CYMBAL = 65536u,
		DRUMS_TOM = 131072u,
		DRUMS_SNARE = 262144u
	}

	[Flags]
	public enum LaneFlags
	{
		Lane1 = 1,
		Lane2 = 2,
		Lane3 = 4,
		OpenLane = 8
	}

	[Flags]
	public enum DrumPiece : ushort
	{
		None = 0,
		TomRed = 1,
		TomYellow = 2,
		TomBlue = 4,
		TomGreen = 8,
		CymbalYellow = 16,
		CymbalBlue = 32,
		CymbalGreen = 64,
		KickOrange = 128,
		DoubleKickOrange = 256,
		FiveLaneGreen = 512
	}

	/// <summary>
	/// Yields every note down the ChildNote chain, then every note along the root's SiblingNote
	/// chain, then the root. For example, a root R with child C1, C1's child C2, and sibling S
	/// yields C1, C2, S, R.
	/// </summary>
	public struct ChordEnumerator
	{
		private readonly ChartNote root;
		private ChartNote current;

		public ChartNote Current
		{
			get
			{
				return this.current;
			}
		}

		/// <summary>
		/// Runs the same three phases as MoveNext and leaves the same state.
		/// </summary>
		public bool TryMoveNext()
		{
			// Phase one: step down ChildNote. When the chain ends, it marks children done and
			// resets to the root, so the sibling walk starts from there.
			if (!this.childrenDone && !this.siblingsDone && !this.rootReturned)
			{
				this.current = this.current.ChildNote;
				if (this.current != null)
				{
					return true;
				}
				this.childrenDone = true;
				this.current = this.root;
			}
			// Phase two: step along SiblingNote from the root. When the chain ends, it resets to
			// the root so phase three can yield it.
			if (!this.siblingsDone && this.childrenDone && !this.siblingsDone)
			{
				this.current = this.current.SiblingNote;
				if (this.current != null)
				{
					return true;
				}
				this.siblingsDone = true;
				this.current = this.root;
			}
			// Phase three: yields the root once. The rootReturned flag makes every later call
			// return false.
			if (this.childrenDone && this.siblingsDone && !this.rootReturned &&
				this.current != null)
			{
				this.rootReturned = true;
				return true;
			}
			return false;
		}

		public bool MoveNext()
		{
			if (!this.childrenDone && !this.siblingsDone && !this.rootReturned)
			{
				this.current = this.current.ChildNote;
				if (this.current != null)
				{
					return true;
				}
				this.childrenDone = true;
				this.current = this.root;
			}
			if (!this.siblingsDone && this.childrenDone && !this.siblingsDone)
			{
				this.current = this.current.SiblingNote;
				if (this.current != null)
				{
					return true;
				}
				this.siblingsDone = true;
				this.current = this.root;
			}
			if (this.childrenDone && this.siblingsDone && !this.rootReturned &&
				this.current != null)
			{
				this.rootReturned = true;
				return true;
			}
			return false;
		}

		public ChartNote.ChordEnumerator ToEnumerator()
		{
			return this;
		}

		/// <summary>
		/// Returns a copy of the struct, so the copy advances separately from the value it came
		/// from.
		/// </summary>
		public ChartNote.ChordEnumerator GetEnumerator()
		{
			return this;
		}

		public ChordEnumerator(ChartNote note)
		{
			this.root = note;
			this.current = this.root;
			this.childrenDone = false;
			this.siblingsDone = false;
			this.rootReturned = false;
		}

		private bool childrenDone;
		private bool siblingsDone;
		private bool rootReturned;
	}
}

public class DualNote : ChartElement
{
	private float time;
	private float length;
	private ChartNote primary;
	private ChartNote secondary;
	private uint tick;
	private int order;
	private bool hasSecondary;

	public ChartNote Primary
	{
		get
		{
			return this.primary;
		}
		set
		{
			this.primary = value;
		}
	}

	public ushort Buttons
	{
		get
		{
			// Secondary is read only when HasSecondary is set; otherwise its buttons count as 0
			// even if a secondary note is assigned.
			ushort primaryButtons = this.Primary.Buttons;
			int secondaryButtons;
			if (!this.HasSecondary)
			{
				secondaryButtons = 0;
			}
			else
			{
				secondaryButtons = this.Secondary.Buttons;
			}
			return (ushort)(primaryButtons | secondaryButtons);
		}
	}

	public ChartNote Secondary
	{
		get
		{
			return this.secondary;
		}
		set
		{
			this.secondary = value;
		}
	}

	public uint Tick
	{
		get
		{
			return this.tick;
		}
		set
		{
			this.tick = value;
		}
	}

	public float Time
	{
		get
		{
			return this.time;
		}
		set
		{
			this.time = value;
		}
	}

	public float Length
	{
		get
		{
			return this.length;
		}
		set
		{
			this.length = value;
		}
	}

	public bool HasSecondary
	{
		get
		{
			return this.hasSecondary;
		}
		set
		{
			this.hasSecondary = value;
		}
	}

	public int Order
	{
		get
		{
			return this.order;
		}
		set
		{
			this.order = value;
		}
	}
}

public class SectionMarker
{
	public string Name;
	public string Value;
	public double StartTime;
	public double EndTime;
	public int Number;
}

public class ChartTrack
{
	public double Offset;
	public long FirstTick;
	/// <summary>
	/// FirstTime and LastTime start at -1.0 rather than 0.
	/// </summary>
	public double FirstTime = -1.0;
	public double LastTime = -1.0;
	public long LastTick;
	public string Title;
	public List<SectionMarker> Sections = new List<SectionMarker>();
}
