public enum StateAd
{
    SHOWING, NOT_VAILABLE
}
