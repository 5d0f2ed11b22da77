using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a first launch with empty PlayerPrefs, and fails when a script
/// threw while the engine ran it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();

    static GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
    }

    protected GameTest()
    {
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        Launch();
    }

    /// <summary>A new launch of the game: its static state as a new process has it, PlayerPrefs from the file.</summary>
    protected static void Launch()
    {
        PlayerPrefs.Reload();
        foreach (Type type in new[] { typeof(CarInfoData), typeof(CarInfoManager), typeof(MainController), typeof(SceneConstant), typeof(GameData), typeof(CarView), typeof(AwardRankManager) })
        {
            type.TypeInitializer?.Invoke(null, null);
        }
        foreach (string field in new[] { "currentRequestCallback", "queueCallback" })
        {
            typeof(OnlineController).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        AdPayCallback.Paid = false;
        Program.Boot();
    }

    /// <summary>A later launch, past the demo level and today's sign-in: the main menu.</summary>
    protected static void LaunchToMenu()
    {
        GameSettings.IsDemoLevelFinished = true;
        GameSettings.SignInDataTime = DateTime.Now.ToString("yyyy-MM-dd");
        Launch();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected static GameObject Find(string path)
    {
        return Program.Find(path);
    }

    /// <summary>The text of a label, or of a button's label.</summary>
    protected static string Text(string path)
    {
        GameObject go = Find(path);
        return (go.GetComponent<UILabel>() ?? go.transform.FindChild("label").GetComponent<UILabel>()).text;
    }

    protected static T Get<T>()
    {
        return Host.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).FirstOrDefault();
    }

    protected bool Logged(string text)
    {
        return log.ToString().Contains(text);
    }

    public virtual void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Empty(Host.Errors);
    }
}
