using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game run from its start, as Program.Main runs it, on a PlayerPrefs file of its own. It keeps
/// what the program prints and what it logs.
/// </summary>
public sealed class Session : IDisposable
{
    public readonly string PrefsFile = Path.GetTempFileName();
    private readonly StringWriter output = new StringWriter();
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter oldOut = Console.Out;
    private readonly TextWriter oldError = Console.Error;

    public Session(string prefs = "")
    {
        File.WriteAllText(PrefsFile, prefs);
        Console.SetOut(output);
        Console.SetError(log);
        Program.Launch(PrefsFile);
    }

    public string Log => log.ToString();

    public GameManager Game => GameManager._gameManager;

    public Transform Ball => GameObject.Find("Player").transform;

    /// <summary>Runs typed commands; false once the program has ended.</summary>
    public bool Run(params string[] commands)
    {
        bool running = true;
        foreach (string command in commands)
        {
            running = Program.Run(command);
        }
        return running;
    }

    /// <summary>What the show command prints.</summary>
    public string Show()
    {
        int start = output.GetStringBuilder().Length;
        Program.Run("show");
        return output.ToString().Substring(start);
    }

    /// <summary>The text of a visible element, or null.</summary>
    public string Text(string path) => GameObject.Find(path)?.GetComponent<Text>().text;

    public bool Visible(string path) => GameObject.Find(path) != null;

    /// <summary>Frames until the ball reaches z, or the run ends.</summary>
    public void FlyTo(float z)
    {
        for (int i = 0; i < 3000 && Ball.position.z < z && Game.gameState == GameState.Playing; i++)
        {
            Run("frames 1");
        }
    }

    /// <summary>A PlayerPrefs line that saves the last time as the given minutes ago.</summary>
    public static string SavedMinutesAgo(double minutes) =>
        "string SavedTime=" + DateTime.Now.AddMinutes(-minutes).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "\n";

    /// <summary>Ends the program, which saves the PlayerPrefs, and starts it again.</summary>
    public void Relaunch()
    {
        Runtime.Shutdown();
        Program.Launch(PrefsFile);
    }

    public void Dispose()
    {
        Runtime.Shutdown();
        ASCSDKInterface.Instance.VideoReady = false;
        Console.SetOut(oldOut);
        Console.SetError(oldError);
        File.Delete(PrefsFile);
    }
}
