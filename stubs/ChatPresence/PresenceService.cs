// Stands in for the chat app's rich-presence service (what the player's friends see the player doing): no chat app
// is reached from here; the activity last set is kept in memory.
namespace ChatPresence
{
	public static class PresenceService
	{
		public static string Details { get; private set; }

		public static string State { get; private set; }

		public static void SetActivity(string details, string state)
		{
			Details = details;
			State = state;
		}
	}
}
