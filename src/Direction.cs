/// <summary>
/// Two-valued choice between X and Z, where X is value zero and so the default.
/// </summary>
public enum Direction
{
    X, Z
}
