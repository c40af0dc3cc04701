using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One boot of the game through the host's own start, on a save folder of its own. The engine
/// stand-in is reset first, and so are the game's static registries that a new process would
/// start empty.
/// </summary>
public sealed class GameSession : IDisposable
{
    public readonly string SaveDir;
    public readonly StringWriter Log = new StringWriter();
    public readonly clHost Host;

    public GameSession(string aSaveDir = null)
    {
        UnityHost.Reset();
        foreach (FieldInfo lField in typeof(clGameRefs).GetFields(BindingFlags.Public | BindingFlags.Static))
            lField.SetValue(null, null);
        typeof(clGameCenterWrapper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // A new process starts with no run going (clAdManager hides the boot banner only then).
        clGameData.pGame = new clGameData.stGame();

        SaveDir = aSaveDir ?? Directory.CreateTempSubdirectory("game").FullName;
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
        Host = new clHost(Log);
    }

    /// <summary>Runs the commands and returns what the screen shows after them.</summary>
    public string Run(params string[] aCommands)
    {
        foreach (string lCommand in aCommands) Host.mCommand(lCommand);
        return Host.mScreen();
    }

    public void Dispose()
    {
        UnityHost.Reset();
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", null);
    }
}
