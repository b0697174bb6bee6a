using System.Collections.Generic;

/// <summary>
/// The state of the song being played that the players share: the song clock, which the game
/// manager sets each frame, and the record of the notes the players have hit with the frets they
/// held, which a new song clears.
/// </summary>
public class GameplayState
{
	/// <summary>
	/// The song time in seconds: the audio clock less the song's and the player's offsets.
	/// </summary>
	public static double SongTime;

	public static GameplayState Instance { get; private set; } = new GameplayState();

	/// <summary>
	/// One hit note: who hit it, the note, and the buttons it was hit with.
	/// </summary>
	public struct NoteInput
	{
		public BasePlayer Player;
		public ChartNote Note;
		public ushort Buttons;
		public double Time;
	}

	public readonly List<NoteInput> NoteInputs = new List<NoteInput>();

	/// <summary>
	/// A fresh state for a new song, the clock at its start.
	/// </summary>
	public static void Begin(double songTime)
	{
		Instance = new GameplayState();
		SongTime = songTime;
	}

	public void RegisterNoteInput(BaseGuitarPlayer player, ChartNote note, ushort buttons)
	{
		NoteInputs.Add(new NoteInput { Player = player, Note = note, Buttons = buttons, Time = SongTime });
	}
}
