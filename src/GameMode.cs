/// <summary>
/// Three game modes, Single, TwoPlayer and Online; Single is zero and so the default.
/// </summary>
public enum GameMode
{
    Single, TwoPlayer, Online
}
