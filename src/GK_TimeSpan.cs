/// <summary>
/// Time span choices where today is zero, week one and all time two.
/// </summary>
public enum GK_TimeSpan {
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}
