/// <summary>
/// Player connection state: unknown, connected or disconnected, numbered zero to two.
/// </summary>
public enum GK_PlayerConnectionState {
	Unknown = 0,
	Connected = 1,
	Disconnected = 2
}
