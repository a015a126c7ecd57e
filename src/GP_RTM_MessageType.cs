/// <summary>
/// Message delivery mode: reliable at zero, unreliable at one.
/// </summary>
public enum GP_RTM_MessageType {
	Reliable = 0,
	Unreliable = 1
}
