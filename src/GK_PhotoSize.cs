/// <summary>
/// Two photo sizes, small at zero and normal at one.
/// </summary>
public enum GK_PhotoSize {
	GKPhotoSizeSmall = 0,
	GKPhotoSizeNormal = 1
}
