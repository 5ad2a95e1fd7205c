/// <summary>
/// Two share kinds, Link and Image; Link is zero and so the default.
/// </summary>
public enum TypeShare
{
    Link, Image
}
