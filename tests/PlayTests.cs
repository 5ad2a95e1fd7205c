/*
 * Plays the core stacking game through the harness: the menu and its loading screen, single-player
 * taps that stack, trim or miss blocks, revive by video, the two-player split screen, and two
 * small tween demo scenes. The Tap offset decides where the moving block stops: 0 lands square,
 * 0.3 leaves an overhang that gets cut, and 1.3 misses. Private fields such as m_PrevCube are read
 * through Scenes.Get to check geometry and colour directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void MenuPlaysItsMusicAndOpensEachModeBehindTheLoadingDots()
    {
        string screen = Run("show");
        Assert.Contains("Scene: Menu", screen);
        Assert.Contains("Music: BgMenu", screen);
        Assert.Contains("[Ads] Banner shown", m_Output.ToString());
        // At 0.35 s the loading label shows two dots, and by 0.85 s the scene has switched.
        Assert.Contains("UICommon/Loading/Root/TextLoading \"Loading ..\"", Run("press MenuUI.SingleButton", "wait 0.35", "show"));
        Assert.Contains("Scene: 1P", Run("wait 0.5", "show"));
        Assert.Contains("Scene: 2P", Run("load Menu", "wait 0.1", "click TwoPlayerButton", "wait 1", "show"));
    }

    [Fact]
    public void SinglePlayerStacksCutsMissesRevivesAndRestarts()
    {
        Run("press MenuUI.SingleButton", "wait 1", "press SingleModeUI.StartGame");
        Tap(0f);
        // A centred first tap places a full 1 by 0.2 by 1 block at height 0.2.
        Assert.Contains("StackCube(Clone) at (0.00, 0.20, 0.00) size (1.00, 0.20, 1.00)", Run("show"));
        // After an offset tap and a miss, the score of 2 counts both placed blocks, and the miss
        // ends the game with a new record.
        Tap(0.3f);
        Tap(1.3f);
        string screen = Run("wait 1.5", "show");
        Assert.Contains("SingleModeUI/TextScore \"2\"", screen);
        Assert.Contains("SingleModeUI/HighScore \"HIGH SCORE: 2\"", screen);
        Assert.Contains("SingleModeUI/NewRecordScore", screen);
        Assert.Contains("SingleModeUI/ReviveButton", screen);
        // Reviving plays a video, and the press sent straight after must not be logged as a second
        // OnPointerDown.
        string revived = Run("press SingleModeUI.ReviveGame", "wait 0.2", "press Player.OnPointerDown", "wait 0.4");
        Assert.Contains("[Unity Ads] Video shown", revived);
        Assert.DoesNotContain("OnPointerDown 2", revived);
        Tap(0f);
        Tap(1.3f);
        // The revived run keeps its score, so one more block lifts the high score to 3.
        Assert.Contains("SingleModeUI/HighScore \"HIGH SCORE: 3\"", Run("wait 1.5", "show"));
        Assert.Contains("SingleModeUI/TextScore \"0\"", Run("press SingleModeUI.TapToRestart", "show"));
        Assert.Contains("Scene: Menu", Run("press SingleModeUI.BackButton", "wait 1.5", "show"));
    }

    [Fact]
    public void CutPieceIsTheOverhangAndFallsAway()
    {
        Run("load 1P", "wait 0.1", "press SingleModeUI.StartGame");
        // With offset 0.3, d is the width cut off. For d = 0.3 the kept block is 0.7 wide at x
        // 0.15, and the cut piece is 0.3 wide at x 0.65, just past the kept edge.
        Tap(0.3f);
        StackCube kept = (StackCube)Scenes.Get(Find<Player>(), "m_PrevCube");
        float d = 1f - kept.LocalScale.x;
        Assert.InRange(d, 0.28f, 0.32f);
        Assert.Equal(d / 2f, kept.PosX, 4);
        Transform piece = Engine.Objects.Single(go => go.name == "fallingCube").transform;
        Assert.Equal(d, piece.localScale.x, 4);
        Assert.Equal(0.5f + d / 2f, piece.position.x, 4);
        // The falling piece is removed within about 2 seconds.
        Run("wait 2.1");
        Assert.DoesNotContain(Engine.Objects, go => go.name == "fallingCube");
    }

    [Fact]
    public void StreakGrowsTheBlockAndANewRoundStartsColoursFromTheBaseBlock()
    {
        Run("load 1P", "wait 0.1", "press SingleModeUI.StartGame");
        // After one cut, eight square taps in a row regrow the block: blocks[8] is 0.8 wide, up
        // from the 0.7 left by the cut, while its depth stays 1.
        Tap(0.3f);
        for (int i = 0; i < 8; i++)
            Tap(0f);
        StackCube[] blocks = Engine.Objects.Where(go => go.name == "StackCube(Clone)").Select(go => go.GetComponent<StackCube>()).ToArray();
        Assert.Equal(0.8f, blocks[8].LocalScale.x, 4);
        Assert.Equal(1f, blocks[7].LocalScale.z, 4);
        // After a restart, m_PrevCube has the seventh placed block's colour.
        Color seventh = blocks[6].Color;
        Tap(1.3f);
        Run("wait 1.5", "press SingleModeUI.TapToRestart", "wait 0.6");
        Assert.Equal(seventh, ((StackCube)Scenes.Get(Find<Player>(), "m_PrevCube")).Color);
    }

    [Fact]
    public void FirstGameMissedOnItsFirstBlockShowsTheHighScore()
    {
        Run("load 1P", "wait 0.1", "press SingleModeUI.StartGame");
        // A miss on the very first block must still show a high score of 0 and log no exception.
        Tap(1.3f);
        string screen = Run("wait 1.5", "show");
        Assert.Contains("SingleModeUI/HighScore \"HIGH SCORE: 0\"", screen);
        Assert.DoesNotContain("Exception", m_Output.ToString());
    }

    [Fact]
    public void SkippedOrFailedVideoShowsItsNotice()
    {
        Run("load 1P", "wait 0.1", "press SingleModeUI.StartGame");
        Tap(1.3f);
        Run("wait 1.5");
        try
        {
            // ShowResultForTests forces the video outcome, and the finally block resets it to
            // Finished. Skipped and failed videos only show a notice and leave the player dead.
            UnityEngine.Advertisements.Advertisement.ShowResultForTests = UnityEngine.Advertisements.ShowResult.Skipped;
            Assert.Contains("Notify/Root/TxtNotify \"You skipped ads.\"", Run("press SingleModeUI.ReviveGame", "show"));
            UnityEngine.Advertisements.Advertisement.ShowResultForTests = UnityEngine.Advertisements.ShowResult.Failed;
            Assert.Contains("Notify/Root/TxtNotify \"Failed. Please try again!\"", Run("press SingleModeUI.ReviveGame", "show"));
        }
        finally
        {
            UnityEngine.Advertisements.Advertisement.ShowResultForTests = UnityEngine.Advertisements.ShowResult.Finished;
        }
        Assert.True(Find<Player>().IsDead);
    }

    [Fact]
    public void TwoPlayersStackTheirOwnTowersAndTheHigherScoreWins()
    {
        Run("press MenuUI.TwoPlayerButton", "wait 1", "press TwoPlayerModeUI.StartGame");
        // Player 1 stacks one block and then misses while player 2 misses at once, so 1 beats 0.
        // The second round swaps the roles.
        Tap(0f, 1);
        Tap(1.3f, 1);
        Tap(1.3f, 2);
        string screen = Run("wait 1", "show");
        Assert.Contains("TwoPlayerModeUI/MineResult/MineTextResult \"WIN\"", screen);
        Assert.Contains("TwoPlayerModeUI/OpponentResult/OpponentTextResult \"LOSE\"", screen);
        Run("press TwoPlayerModeUI.StartGame");
        Tap(1.3f, 1);
        Tap(0f, 2);
        Tap(1.3f, 2);
        screen = Run("wait 1", "show");
        Assert.Contains("TwoPlayerModeUI/MineResult/MineTextResult \"LOSE\"", screen);
        Assert.Contains("TwoPlayerModeUI/OpponentResult/OpponentTextResult \"WIN\"", screen);
        // Player 2's camera negates both projection axes, which turns its view 180 degrees.
        Camera flipped = (Camera)Scenes.Get(Find<Player>(1), "m_Camera");
        Assert.Equal(-1f, flipped.projectionMatrix[0, 0]);
        Assert.Equal(-1f, flipped.projectionMatrix[1, 1]);
        Assert.Contains("Scene: Menu", Run("press TwoPlayerModeUI.BackButton", "wait 1.5", "show"));
    }

    [Fact]
    public void BasicsAndSequencesMoveTheirCubes()
    {
        // In Basics, after 1 s cubeA is near x -2 and cubeB near y 2, and a second later cubeA is
        // near 0. Sequences moves, turns and then squashes its target, checked at 1 and 2 seconds.
        Run("load Basics", "wait 1");
        Basics basics = Find<Basics>();
        Assert.InRange(basics.cubeA.position.x, -2f, -1.9f);
        Assert.InRange(basics.cubeB.position.y, 1.9f, 2f);
        Run("wait 1");
        Assert.InRange(basics.cubeA.position.x, -0.1f, 0f);
        Run("load Sequences", "wait 1");
        Transform target = Find<Sequences>().target;
        Assert.InRange(target.position.y, 1.9f, 2f);
        Assert.InRange(target.position.x, 1.9f, 2f);
        Assert.InRange(target.eulerAngles.y, 130f, 135f);
        Run("wait 1");
        Assert.InRange(target.localScale.y, 0.2f, 0.25f);
        Assert.InRange(target.position.x, 3.9f, 4f);
    }
}
