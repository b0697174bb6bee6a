using System.Collections.Generic;

namespace StrikeCore
{
	/// <summary>
	/// One seat's results of the song being played: what the results screen shows and the score
	/// record keeps. The player fills it as the song goes; Reset clears it for the next song.
	/// </summary>
	public class PlayerStats
	{
		public int score;

		public int stars;

		public int notesHit;

		public int notesMissed;

		public int bestStreak;

		public int starPowerPhrasesHit;

		public int starPowerPhrasesTotal;

		/// <summary>
		/// Each solo's notes hit and notes in it, in the order they were played.
		/// </summary>
		public List<int> soloNotesHit = new List<int>();

		public List<int> soloNotesTotal = new List<int>();

		/// <summary>
		/// Notes hit out of all notes, as a whole percentage rounded down; 0 for a song with no
		/// notes.
		/// </summary>
		public int Accuracy
		{
			get
			{
				int total = notesHit + notesMissed;
				return total == 0 ? 0 : notesHit * 100 / total;
			}
		}

		/// <summary>
		/// A remote player's solo update as the room passes it on; a finished solo (IsActive)
		/// carries its notes hit (Value) and notes in it (SecondaryValue).
		/// </summary>
		public void ApplyUpdate(GameplayUpdatePacket packet)
		{
			if (packet.IsActive)
			{
				soloNotesHit.Add(packet.Value);
				soloNotesTotal.Add(packet.SecondaryValue);
			}
		}

		public void Reset()
		{
			score = stars = notesHit = notesMissed = bestStreak = starPowerPhrasesHit = starPowerPhrasesTotal = 0;
			soloNotesHit.Clear();
			soloNotesTotal.Clear();
		}
	}
}
