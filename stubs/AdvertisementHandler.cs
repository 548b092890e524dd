// Stand-in for the third-party ad plug-in that pause.cs calls. It keeps whether ads are on and
// shown; it shows nothing and calls no network.
public static class AdvertisementHandler
{
    public enum AdvSize { BANNER }
    public enum AdvOrientation { PORTRAIT }
    public enum Position { CENTER_LEFT, TOP_CENTER }
    public enum AnimationInType { ZOOM_INTO }
    public enum AnimationOutType { ZOOM_OUT }
    public enum LevelOfDebug { Normal }

    public static bool enabled;
    public static bool shown;

    public static void Instantiate(string adUnitId, AdvSize size, AdvOrientation orientation, Position position,
        Position otherPosition, bool sizeByDpi, string className, AnimationInType animationIn,
        AnimationOutType animationOut, LevelOfDebug debugLevel)
    {
    }

    public static void EnableAds()
    {
        enabled = true;
    }

    public static void ShowAds()
    {
        shown = enabled;
    }
}
