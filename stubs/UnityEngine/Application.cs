// Stand-in for the Unity engine's Application and PlayerPrefs. PlayerPrefs are kept in a file in
// persistentDataPath, so a later launch finds the player's progress; GAME_DATA names that folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        public static string persistentDataPath
        {
            get
            {
                // Unity builds this path from the company and product names, while here the folder
                // is fixed unless GAME_DATA is set, and it is created on every read.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>The scene is swapped at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            Host.LoadLater(name);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        /// <summary>Forgets what was read, so that the next read loads the file again, as a new launch does.</summary>
        public static void Reload()
        {
            values = null;
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, JsonElement>();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Each set writes the whole file at once, where Unity keeps changes in memory until
            // Save or quitting.
            Save();
        }

        private static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement v) ? v.Deserialize<T>() : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
    }
}
