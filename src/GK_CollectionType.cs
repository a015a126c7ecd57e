/// <summary>
/// Collection scope where friends is zero and global is one.
/// </summary>
public enum GK_CollectionType {
	GLOBAL = 1,
	FRIENDS = 0
}
