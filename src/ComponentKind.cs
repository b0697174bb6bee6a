/// <summary>
/// The lobby's screens (the session's components) and the menu commands the host sends to the
/// active one; both travel in a status message.
/// </summary>
public enum ComponentKind : byte
{
	OnlineMenu,
	SongSelect,
	PlayerSelection,
	Gameplay,
	EndOfSong,
	Start,
	Action,
	Confirm,
	Back,
	EndSong,
	RestartSong,
	NextSong,
	ExitToMenu
}
