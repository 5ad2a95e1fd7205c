/// <summary>
/// Two sides, Mine and Opponent; Mine is zero and so the default.
/// </summary>
public enum Team
{
    Mine, Opponent
}
