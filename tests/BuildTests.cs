/*
 * Xunit tests run through GameTest's host, which gives each test a fresh data folder, so
 * PlayerPrefs start empty. They drive frames with Engine.Run or typed commands and check block
 * motion, scene unloading, singleton lifetime and colour conversion.
 */
using Game;
using Observer;
using UnityEngine;
using Xunit;

public class BuildTests : GameTest
{
    [Fact]
    public void BlockSlidesAcrossAndBackThenStopsWhereItIs()
    {
        StackCube cube = new GameObject("Cube").AddComponent<StackCube>();
        cube.Pos = new Vector3(0, 0, 1);
        // As the asserts expect: from z 1 the block starts 1.5 back at -0.5. At speed 2 it reaches
        // 1.5 after one second, turns at 2.5 half a second later, and comes back to 0.5 in the
        // remaining second.
        cube.Move(Direction.Z, 2f, 1.5f);
        Assert.Equal(-0.5f, cube.PosZ, 4);
        Engine.Run(1f);
        Assert.Equal(1.5f, cube.PosZ, 3);
        Engine.Run(1.5f);
        Assert.InRange(cube.PosZ, 0.45f, 0.55f);
        cube.Stop();
        float stopped = cube.PosZ;
        Engine.Run(1f);
        Assert.Equal(stopped, cube.PosZ);
        Assert.Equal(0f, cube.PosX);
    }

    [Fact]
    public void SceneUnloadDropsItsScreensListeners()
    {
        Run("load 1P", "wait 0.1");
        EventDispatcher first = EventDispatcher.Instance;
        Run("load 2P", "wait 0.1");
        Assert.True(first == null);
        EventDispatcher.Instance.PostEvent(EventID.GameOver, new ScoreInfo());
        Run("wait 1");
        // Zero means no listener from the 1P scene handled the GameOver posted after that scene
        // unloaded.
        Assert.Equal(0, PlayerPrefs.GetInt("NUMOFLEVELPLAYED", 0));
    }

    class Keeper : Singleton<Keeper>
    {
    }

    [Fact]
    public void SingletonFoundBeforeItsAwakeIsKeptAcrossScenes()
    {
        Keeper found = null;
        Engine.Build(() =>
        {
            new GameObject("Keeper").AddComponent<Keeper>();
            found = Keeper.Instance;
        });
        Run("load 1P", "wait 0.1");
        Assert.True(found != null);
    }

    [Fact]
    public void ColoursConvertBetweenRgbAndHsl()
    {
        StackColor red = Utils.FromColor(new Color(1, 0, 0));
        Assert.Equal((0f, 1f, 0.5f), (red.h, red.s, red.l));
        foreach (Color c in new[] { new Color(0.2f, 0.6f, 0.4f, 0.5f), new Color(0.9f, 0.1f, 0.7f), new Color(0.5f, 0.5f, 0.5f) })
        {
            Color back = Utils.ToColor(Utils.FromColor(c));
            // Compared as text, so the round trip must agree only to the three decimals ToString
            // prints.
            Assert.Equal(c.ToString(), back.ToString());
        }
        StackColor random = Utils.FromColor(Utils.GetRandomColor());
        Assert.Equal(0.6f, random.s, 3);
        Assert.Equal(0.6f, random.l, 3);
    }
}
