/// <summary>
/// Data send mode for a match: reliable is 0, unreliable is 1.
/// </summary>
public enum GK_MatchSendDataMode {
	RELIABLE = 0,
	UNRELIABLE = 1
}
