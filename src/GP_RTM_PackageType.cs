/// <summary>
/// Package delivery mode with the same numbering as GP_RTM_MessageType.
/// </summary>
public enum GP_RTM_PackageType {
	RELIABLE = 0,
	UNRELIABLE = 1
}
