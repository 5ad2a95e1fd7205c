/// <summary>
/// Event kinds with None at zero, so a default value means no event.
/// </summary>
public enum EventID
{
    None = 0,
    StartGame,
    GameOver,
    RestartGame,
    UpdateScore,
    ReviveGame,
    HasInternet,
}
