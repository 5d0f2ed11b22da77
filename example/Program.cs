// The host's part, as Unity plays it: each scene name that the scripts load maps to its root
// layouts; it loads the first scene, then runs frames between the commands it reads, one a line,
// from its arguments or standard input, and prints what the game logs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>Game time that runs after each command.</summary>
    public const float Settle = 0.5f;

    public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        { "StartScene", new[] { "Prefab/Scene/Online", "Prefab/Scene/Start" } },
        { SceneConstant.SCENE_MAIN, new[] { "Prefab/View/ViewMain" } },
        { SceneConstant.SCENE_COMMON, new[] { "Prefab/Scene/Common" } },
        { SceneConstant.SCENE_RACE, new[] { "Prefab/Scene/Race" } },
    };

    public static void Boot()
    {
        Host.Boot(typeof(MainController).Assembly, scene => Scenes[scene], "StartScene");
        Host.Run(Settle);
    }

    public static void Main(string[] args)
    {
        Boot();
        foreach (string line in args.Length > 0 ? args : ReadLines())
        {
            if (Host.QuitRequested)
            {
                break;
            }
            Run(line);
        }
    }

    static IEnumerable<string> ReadLines()
    {
        for (string line; (line = Console.ReadLine()) != null;)
        {
            yield return line;
        }
    }

    /// <summary>tap NAME (or a/b/c), back, wait SECONDS, show, finish T0 T1 ...</summary>
    public static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "tap":
                Tap(words[1]);
                break;
            case "back":
                Host.PressKey(KeyCode.Escape);
                break;
            case "wait":
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "show":
                foreach (GameObject root in Host.Roots)
                {
                    Show(root, 0);
                }
                return;
            case "finish":
                if (RaceManager.instance == null)
                {
                    Console.WriteLine("no race is running");
                    return;
                }
                float[] times = words.Skip(1).Select(t => float.Parse(t, CultureInfo.InvariantCulture)).ToArray();
                Host.Guard(() => RaceManager.instance.Finish(times));
                break;
            default:
                Console.WriteLine("commands: tap NAME, back, wait SECONDS, show, finish T0 T1 ...");
                return;
        }
        Host.Run(Settle);
    }

    /// <summary>The newest shown object with that name or path end, as it is the one on top.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        return Host.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).LastOrDefault(t =>
        {
            for (Transform up = t; up != null; up = up.parent)
            {
                if (Flat(up))
                {
                    return false;
                }
            }
            Transform at = t;
            for (int i = names.Length - 1; i >= 0; i--, at = at.parent)
            {
                if (at == null || at.name != names[i])
                {
                    return false;
                }
            }
            return true;
        })?.gameObject;
    }

    static void Tap(string path)
    {
        GameObject go = Find(path);
        UIEventListener listener = go == null ? null : go.GetComponent<UIEventListener>();
        if (listener == null || listener.onClick == null)
        {
            Console.WriteLine("nothing to tap: " + path);
            return;
        }
        Host.Guard(() => listener.onClick(go));
    }

    /// <summary>An object at a zero scale, and all under it, is neither seen nor tapped.</summary>
    static bool Flat(Transform t)
    {
        return t.localScale.x == 0f || t.localScale.y == 0f;
    }

    static void Show(GameObject go, int depth)
    {
        if (!go.activeInHierarchy || Flat(go.transform))
        {
            return;
        }
        UILabel label = go.GetComponent<UILabel>();
        UIEventListener button = go.GetComponent<UIEventListener>();
        string text = label == null ? null : label.text;
        if (!string.IsNullOrEmpty(text) || button != null && button.onClick != null || depth == 0)
        {
            Console.WriteLine(new string(' ', depth * 2) + (button != null && button.onClick != null ? "[" + go.name + "]" : go.name) + (string.IsNullOrEmpty(text) ? string.Empty : ": " + text.Replace("\n", " / ")));
        }
        foreach (Transform child in go.transform)
        {
            Show(child.gameObject, depth + 1);
        }
    }
}
