/// <summary>
/// The id that leads every message on the wire and picks its handler. Messages that only a
/// client sends (RoomInfoRequest, SongHash, SongBatch) have ids of their own; a client's
/// SyncRequest travels as SongSync, which the server answers with SongSync.
/// </summary>
public enum HandlerId : byte
{
	Welcome,
	SessionStart,
	Profile,
	OnlineAvailability,
	SongSync,
	PeerUpdate,
	PeerDisconnect,
	GameMode,
	Chat,
	ServerInfo,
	SlotSelection,
	RoomInfo,
	HostChange,
	PlayerReadyState,
	SongRequest,
	SetlistRequest,
	SongStart,
	SongData,
	GameplayUpdate,
	SongEnd,
	RoomInfoRequest,
	SongHash,
	SongBatch
}
