/// <summary>
/// Sound kinds, each with an explicit number from 0 to 19 and None at zero, so reordering members
/// keeps each number unchanged.
/// </summary>
public enum SoundType
{
    None = 0,
    Click = 1,
    Play = 2,
    Cut = 3,
    Fail = 4,
    IncSize = 5,
    StackPerfect = 6,
    StartGame = 7,
    Dead = 8,
    LoginFailed = 9,
    LoginSucessed = 10,
    MatchWin = 11,
    MatchLose = 12,
    StartMatch = 13,
    BgOnlineGame = 14,
    BgInGameLocal = 15,
    EndGame = 16,
    BgMenu = 17,
    BgSearching = 18,
    InGameMessagePopup = 19,
}
