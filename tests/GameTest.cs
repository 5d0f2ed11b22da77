using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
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

    /// <summary>The game's static fields as a new process has them.</summary>
    private static readonly List<(FieldInfo, object)> statics = new List<(FieldInfo, object)>();

    static GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
        foreach (Type type in new[] { typeof(MainController), typeof(CarController), typeof(OnlineController), typeof(BuyInfoModel), typeof(SceneConstant), typeof(GameData), typeof(CarView), typeof(AwardRankManager), typeof(ViewOnline), typeof(RaceGhostManager) })
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Where(f => !f.IsLiteral && !f.IsInitOnly))
            {
                statics.Add((field, field.GetValue(null)));
            }
        }
    }

    protected GameTest()
    {
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        Launch();
    }

    /// <summary>
    /// A new launch of the game: its static state as a new process has it, PlayerPrefs and the car
    /// table read again from the file.
    /// </summary>
    protected static void Launch()
    {
        PlayerPrefs.Reload();
        foreach ((FieldInfo field, object value) in statics)
        {
            field.SetValue(null, value);
        }
        foreach (Type type in new[] { typeof(CarInfoData), typeof(CarInfoManager) })
        {
            // Reflection does not run a type initializer again once it has run; a call from IL does.
            DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, type.Module, true);
            ILGenerator il = init.GetILGenerator();
            il.Emit(OpCodes.Call, type.TypeInitializer);
            il.Emit(OpCodes.Ret);
            init.Invoke(null, null);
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
