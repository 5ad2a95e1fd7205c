/*
 * Covers the online flow: sign-in, the searching lobby, matches against the computer, win and loss
 * counts in Config, and leaderboard loading. SignIn writes the board JSON (a local user plus
 * scores) into playgames.json before pressing the online button, so each test sets who is signed
 * in and which other players exist. Text reads a label directly from OnlineModeUI through
 * Scenes.Get. Connect switches the network check that search and the in-match connection handling
 * depend on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : GameTest
{
    /// <summary>
    /// The local user is second with 12, between Anna at 30 and Bao at 8.
    /// </summary>
    const string Board = "{\"localUser\": {\"id\": \"me\", \"userName\": \"Me\"}, \"scores\": [{\"userID\": \"p2\", \"userName\": \"Anna\", \"value\": 30}, {\"userID\": \"me\", \"userName\": \"Me\", \"value\": 12}, {\"userID\": \"p3\", \"userName\": \"Bao\", \"value\": 8}]}";

    string SignIn(string board = Board)
    {
        File.WriteAllText(Path.Combine(m_Folder, "playgames.json"), board);
        // Two seconds cover sign-in and the move to the searching scene.
        return Run("press MenuUI.OnlineButton", "wait 2", "show");
    }

    string Text(string field)
    {
        return ((Text)Scenes.Get(Find<OnlineModeUI>(), field)).text;
    }

    [Fact]
    public void SignInOpensTheLobbyOnlyWithOtherPlayers()
    {
        // With no board file, sign-in fails, so the menu stays up with a notice. The test waits 3
        // seconds before the next attempt.
        string screen = Run("press MenuUI.OnlineButton", "wait 1.2", "show");
        Assert.Contains("Scene: Menu", screen);
        Assert.Contains("Notify/Root/TxtNotify \"Login failed. Plese try again!\"", screen);
        Run("wait 3");
        // A board holding only the local user also fails. One other player is enough, and with no
        // score entry of their own the rank reads 999+.
        screen = SignIn("{\"localUser\": {\"id\": \"me\", \"userName\": \"Me\"}, \"scores\": [{\"userID\": \"me\", \"userName\": \"Me\", \"value\": 5}]}");
        Assert.Contains("Scene: Menu", screen);
        Assert.Contains("Notify/Root/TxtNotify \"Login failed. Plese try again!\"", screen);
        Run("wait 3");
        screen = SignIn("{\"localUser\": {\"id\": \"me\", \"userName\": \"Me\"}, \"scores\": [{\"userID\": \"p2\", \"userName\": \"Anna\", \"value\": 30}]}");
        Assert.Contains("Scene: Searching", screen);
        Assert.Contains("SearchingUI/Rank \"999+\"", screen);
    }

    [Fact]
    public void LobbyShowsThePlayerAndKeepsTheChosenAvatar()
    {
        // The win and lose counts set here appear unchanged in the lobby; rank 2 and high score 12
        // come from Board.
        Config.MineWin = 3;
        Config.MineLose = 2;
        string screen = SignIn();
        Assert.Contains("SearchingUI/UserNameText \"Me\"", screen);
        Assert.Contains("SearchingUI/Rank \"2\"", screen);
        Assert.Contains("SearchingUI/HighScore \"12\"", screen);
        Assert.Contains("SearchingUI/Win \"3\"", screen);
        Assert.Contains("SearchingUI/Lose \"2\"", screen);
        // The leaderboard prints the other players, with Anna first at 30.
        Assert.Contains("[Play Games] 1. Anna 30", Run("press SearchingUI.LeaderboardButton"));
        // Choosing Button #3 in the picker sets the Avatar2 sprite.
        Run("press SearchingUI.AvatarButton", "wait 0.3", "click Button #3", "press SelectAvatar.CloseButon", "wait 0.3");
        Assert.Contains("ButtonAvatar [Avatar2]", Run("show"));
        // After a relaunch and sign-in the choice is kept, and in the picker only Avatar2's
        // selector is active.
        GameHost.Start();
        Assert.Contains("ButtonAvatar [Avatar2]", SignIn());
        Run("press SearchingUI.AvatarButton", "wait 0.3");
        Assert.Equal(new[] { "Avatar2" }, Engine.Objects.Where(go => go.name == "Selecter" && go.activeInHierarchy)
            .Select(go => go.transform.parent.GetComponent<ItemAvatar>()).Select(item => ((Button)Scenes.Get(item, "m_Button")).image.sprite.name));
        Assert.Contains("Scene: Menu", Run("press SearchingUI.BackButton", "wait 1.5", "show"));
    }

    [Fact]
    public void SearchLoadsTheMatchWhenTheCheckAnswersElseShowsTheLoss()
    {
        SignIn();
        // With the check failing, the text first shows searching. Within 3.2 more seconds the
        // search button returns with the lost-connection text and a not-found notice.
        Connect(false);
        Assert.Contains("SearchingUI/SearchingText \"Searching for opponent", Run("press SearchingUI.Search", "wait 1.9", "show"));
        string screen = WaitFor("SearchingUI/SearchButton", 3.2f);
        Assert.Contains("SearchingUI/SearchingText \"Your connection is lost. Please try again!\"", screen);
        Assert.Contains("Notify/Root/TxtNotify \"The opponent is not found\"", screen);
        Assert.Contains("SearchingUI/SearchButton", screen);
        // Once the check answers, search loads the Online scene.
        Connect(true);
        Assert.Contains("Scene: Online", Run("press SearchingUI.Search", "wait 6", "show"));
    }

    [Fact]
    public void MatchAgainstTheComputerEndsWithACountedResult()
    {
        SignIn();
        // The opponent is one of Board's other players, Anna or Bao, with some avatar.
        string screen = Run("load Online", "wait 2.5", "show");
        Assert.Contains("OnlineModeUI/MineUserName \"Me\"", screen);
        Assert.Matches("OnlineModeUI/OppUserName \"(Anna|Bao)\"", screen);
        Assert.Matches("OnlineModeUI/OppAvatar \\[Avatar\\d\\]", screen);
        // Thirteen centred taps score 13, then a tap at 1.3 misses and ends the local side.
        for (int i = 0; i < 13; i++)
            Tap(0.1f);
        Tap(1.3f);
        Run("wait 5");
        Assert.NotEqual("0", Text("m_OppTextScore"));
        // If the computer is still alive, a missing tap is sent to the AIPlayer to end its run.
        if (!Find<AIPlayer>().IsDead)
            Tap(-1.4f, 1, "AIPlayer");
        screen = Run("wait 1.5", "show");
        int opponent = int.Parse(Text("m_OppTextScore"));
        // The expected result compares 13 with the computer's final score. Exactly one Config
        // counter moves on a win or loss, and none moves on a draw.
        string result = 13 > opponent ? "WIN" : 13 < opponent ? "LOSE" : "DRAW";
        Assert.Equal(result, Text("m_MineTextResult"));
        Assert.Equal((result == "WIN" ? 1 : 0, result == "LOSE" ? 1 : 0), (Config.MineWin, Config.MineLose));
        Assert.Contains("OnlineModeUI/NewRecordText", screen);
        // 13 beats the stored 12, so a new record shows and the score is written back into the
        // board file.
        Assert.Contains("\"userID\": \"me\",\n      \"userName\": \"Me\",\n      \"value\": 13", File.ReadAllText(Path.Combine(m_Folder, "playgames.json")).Replace("\r", ""));
        // After 15 more seconds the opponent is shown as having left; Rematch returns to the
        // lobby.
        Assert.Contains("OnlineModeUI/TextHasLeft", Run("wait 15", "show"));
        Assert.Contains("Scene: Searching", Run("press OnlineModeUI.Rematch", "wait 1.5", "show"));
    }

    [Fact]
    public void HigherScoreWinsAndEachResultIsCounted()
    {
        SignIn();
        // GameOver events for each team decide the result: the higher score wins and equal scores
        // draw.
        foreach ((int mine, int opp, string result) in new[] { (5, 3, "WIN"), (3, 5, "LOSE"), (4, 4, "DRAW") })
        {
            Run("load Online", "wait 0.1");
            Observer.EventDispatcher.Instance.PostEvent(EventID.GameOver, new ScoreInfo { team = Team.Mine, score = mine });
            Observer.EventDispatcher.Instance.PostEvent(EventID.GameOver, new ScoreInfo { team = Team.Opponent, score = opp });
            Run("wait 1.1");
            Assert.Equal(result, Text("m_MineTextResult"));
        }
        // Only the WIN and LOSE rounds counted. Backdating m_DateTime by 20 s while paused after a
        // finished match must not add a loss.
        Run("pause");
        Scenes.Set(Find<OnlineModeUI>(), "m_DateTime", DateTime.Now.AddSeconds(-20));
        Run("resume", "wait 1.5");
        Assert.Equal((1, 1), (Config.MineWin, Config.MineLose));
    }

    [Fact]
    public void LeavingEarlyOrAwayForTwentySecondsCountsALoss()
    {
        SignIn();
        // Leaving mid-match counts a loss and shows an interstitial on the way back.
        string output = Run("load Online", "wait 2", "press OnlineModeUI.BackButton", "wait 1.5", "show");
        Assert.Contains("[Ads] Interstitial shown", output);
        Assert.Contains("Scene: Menu", output);
        Assert.Equal(1, Config.MineLose);
        SignIn();
        // While paused, m_DateTime is backdated. At 19 s resuming adds no loss; at 20 s the match
        // is forfeited to the lobby as the second loss.
        Run("load Online", "wait 2", "resume", "pause");
        Scenes.Set(Find<OnlineModeUI>(), "m_DateTime", DateTime.Now.AddSeconds(-19));
        Run("resume", "wait 1", "pause");
        Assert.Equal(1, Config.MineLose);
        Scenes.Set(Find<OnlineModeUI>(), "m_DateTime", DateTime.Now.AddSeconds(-20));
        Assert.Contains("Scene: Searching", Run("resume", "wait 1.5", "show"));
        Assert.Equal(2, Config.MineLose);
    }

    [Fact]
    public void LostConnectionShowsConnectingAndLosesAfterThirtySeconds()
    {
        SignIn();
        Run("load Online", "wait 2");
        // Losing the connection mid-match shows Connecting within 3.5 s without a loss. After 30
        // more seconds the match is lost and the lobby opens.
        Connect(false);
        Assert.Contains("OnlineModeUI/Connecting", Run("wait 3.5", "show"));
        Assert.Equal(0, Config.MineLose);
        Assert.Contains("Scene: Searching", Run("wait 30", "show"));
        Assert.Equal(1, Config.MineLose);
    }

    [Fact]
    public void GameCenterGivesTheLeaderboardTheSamePlayersFromAroundThePlayersRank()
    {
        // An extra score with no user name is dropped, so Users holds only Anna and Bao, and
        // reloading gives the same list.
        SignIn(Board.Replace("]}", ", {\"userID\": \"gone\", \"value\": 9}]}"));
        string[] players = Leaderboard.Instance.Users.Select(u => u.user).ToArray();
        Find<GameCenter>().LoadData();
        Assert.Equal(new[] { "Anna", "Bao" }, players);
        Assert.Equal(players, Leaderboard.Instance.Users.Select(u => u.user));
        Assert.Equal(2, Leaderboard.Instance.Mine.rank);
        // Forty players score 56 down to 17, all above 12. With Anna that puts the local user at
        // rank 42, and the loaded page starts at rank 17, 25 places above.
        File.WriteAllText(Path.Combine(m_Folder, "playgames.json"), Board.Replace("]}", string.Concat(Enumerable.Range(4, 40)
            .Select(i => ", {\"userID\": \"p" + i + "\", \"userName\": \"P" + i + "\", \"value\": " + (60 - i) + "}")) + "]}"));
        Find<GameCenter>().LoadData();
        Assert.Equal(42, Leaderboard.Instance.Mine.rank);
        Assert.Equal(17, Leaderboard.Instance.Users.Min(u => u.rank));
    }
}
