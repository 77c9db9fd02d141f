// Runs the game as the Player joins it, headless and in-process: a fresh engine, the game server
// stand-in on a free loopback port, scene 0 loaded; commands as the Player takes them.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
    public GameRun()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.GetTempFileName());
        Engine.Reset();
        // Each run of the game is a new process: the SDK listener made by the last run goes, and so
        // does a screen's pending return from the management screens.
        StoveGameListener.Instance = null;
        ManagementUI.AfterExitManagementDel = null;
        PlayerHost.Start(0);
    }

    public GameServer.Account Account => PlayerHost.Server.Account;

    // Runs frames (faster than real time) until the condition holds, at most the given real seconds.
    public bool Until(Func<bool> condition, float seconds = 180) => Engine.RunUntil(condition, seconds);

    // Lets real time pass with the game held still (no frames run), up to the given real seconds since the start.
    public void HoldUntil(float realSeconds)
    {
        while (Time.realtimeSinceStartup <= realSeconds)
            System.Threading.Thread.Sleep(10);
    }

    public bool InLobby() => Until(() => MainLobbyUI.Instance && MainLobbyUI.Instance.gameObject.activeInHierarchy);

    // Player commands; returns what they printed.
    public string Do(params string[] commands) => PlayerHost.Run(commands);

    public void Dispose()
    {
        PlayerHost.Stop();
        Engine.Reset();
    }
}
