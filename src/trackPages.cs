/// <summary>
/// The pages TrackManager reports entering and leaving (GalleryManager reports the gallery as 9).
/// </summary>
public enum trackPages
{
	gallery = 9
}
