/// <summary>
/// Match kind: turn-based is zero, real-time is one.
/// </summary>
public enum GK_MatchType {
	TurnBased = 0,
	RealTime = 1
}
