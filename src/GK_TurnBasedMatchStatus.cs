/// <summary>
/// Turn-based match status: unknown, open, ended or still matching.
/// </summary>
public enum GK_TurnBasedMatchStatus {
	Unknown = 0,
	Open = 1,
	Ended = 2,
	Matching = 3
}
