/// <summary>
/// Achievement state: unlocked is zero, revealed one, hidden two.
/// </summary>
public enum GPAchievementState {
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2
}
