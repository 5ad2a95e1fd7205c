using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game from the host in a fresh data folder and plays typed commands, keeping what
/// they print.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter m_Console = Console.Out;
    protected readonly StringWriter m_Output = new StringWriter();
    protected readonly string m_Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(m_Folder);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_Folder);
        Environment.SetEnvironmentVariable("PLAY_GAMES_FILE", Path.Combine(m_Folder, "playgames.json"));
        Environment.SetEnvironmentVariable("PROMOTION_URL", null);
        Console.SetOut(m_Output);
        Connect(true);
        GameHost.Start();
    }

    static int s_Port;

    /// <summary>
    /// Points every request, through the standard proxy setting, at a small server on this
    /// machine that answers each one, or at a closed port: nothing reaches outside.
    /// </summary>
    protected static void Connect(bool online)
    {
        if (s_Port == 0)
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            s_Port = ((IPEndPoint)server.LocalEndpoint).Port;
            new Thread(() =>
            {
                while (true)
                    using (TcpClient client = server.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        byte[] buffer = new byte[4096];
                        stream.ReadAtLeast(buffer, 1, false);
                        byte[] answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                        stream.Write(answer, 0, answer.Length);
                    }
            }) { IsBackground = true }.Start();
        }
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + (online ? s_Port : 1));
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    protected string Run(params string[] commands)
    {
        int start = m_Output.GetStringBuilder().Length;
        foreach (string command in commands)
            GameHost.Execute(command);
        return m_Output.ToString().Substring(start);
    }

    /// <summary>
    /// Plays a tenth of a second at a time until the screen shows the text, for at most that
    /// long, and returns the screen.
    /// </summary>
    protected string WaitFor(string text, float seconds)
    {
        string screen = Run("show");
        for (int i = 0; i < seconds * 10 && !screen.Contains(text); i++)
            screen = Run("wait 0.1", "show");
        return screen;
    }

    /// <summary>
    /// Plays frames until the Nth player's sliding block stands offset from the block below on
    /// its axis (as near as a frame allows), then taps for that player.
    /// </summary>
    protected string Tap(float offset, int player = 1, string type = "Player")
    {
        Player tower = Engine.Objects.SelectMany(go => go.GetComponents<Player>()).Where(p => p.GetType().Name == type).ElementAt(player - 1);
        for (int i = 0; i < 600 && tower.IsDead; i++)
            Engine.Frame();
        for (int i = 0; i < 600 && Math.Abs(Offset(tower) - offset) > (float)Scenes.Get(tower, "m_Speed") / 120f; i++)
            Engine.Frame();
        return Run("press " + type + ".OnPointerDown #" + player);
    }

    protected static float Offset(Player tower)
    {
        Vector3 d = ((StackCube)Scenes.Get(tower, "m_CurrentCube")).Pos - ((StackCube)Scenes.Get(tower, "m_PrevCube")).Pos;
        return d.x + d.z;
    }

    protected static T Find<T>(int index = 0) where T : Component
    {
        return Engine.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ElementAt(index);
    }

    /// <summary>
    /// No script threw: Unity would have logged it and gone on.
    /// </summary>
    public void Dispose()
    {
        Console.SetOut(m_Console);
        Engine.Reset();
        Assert.DoesNotContain("Exception:", m_Output.ToString());
    }
}
