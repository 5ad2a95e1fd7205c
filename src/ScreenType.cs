public enum ScreenType
{
    LANDSCAPE, PORTRAIT
}
