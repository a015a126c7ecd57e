/// <summary>
/// Global is zero and friends one, the reverse of GK_CollectionType's numbering.
/// </summary>
public enum GPCollectionType {
	GLOBAL = 0,
	FRIENDS = 1
}
