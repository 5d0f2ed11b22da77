/*
 * Loads the string table once, on the first lookup, and answers an id with its text, or with "#"
 * and the id when the table has no such id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's strings, read from the table Resources/strings.txt: one "id text" a line.
/// </summary>
public class i18n
{
    private static Dictionary<int, string> strings;

    public static int CurrentLanguage = 0;

    public static string GetString(int id)
    {
        if (strings == null)
        {
            strings = new Dictionary<int, string>();
            foreach (string line in ((TextAsset)Resources.Load("strings")).text.Split('\n'))
            {
                int space = line.IndexOf(' ');
                // Lines with no space after the id are skipped, and a repeated id keeps the text
                // of its last line.
                if (space > 0)
                {
                    strings[int.Parse(line.Substring(0, space))] = line.Substring(space + 1).TrimEnd('\r').Replace("\\n", "\n");
                }
            }
        }
        string text;
        return strings.TryGetValue(id, out text) ? text : "#" + id;
    }
}
