/// <summary>
/// One side's score, posted with UpdateScore and GameOver. A class, so the screens can keep and
/// compare the reference.
/// </summary>
public class ScoreInfo
{
    public Team team;
    public Player sender;
    public int score;
}
