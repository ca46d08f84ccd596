// Stand-in for the rest of the Unity engine that the game calls: PlayerPrefs (kept in a JSON file),
// AudioSource, AudioListener, Animator, Application, QualitySettings, Debug, Sprite,
// ScriptableObject and the editor attributes. No sound device: Play only starts nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Kept in the file that PLAYERPREFS_PATH names (by default ~/.playerprefs.json), read at first
    /// use and written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs.json");

        static Store Data => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Data.Ints[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => Data.Floats.TryGetValue(key, out float value) ? value : defaultValue;
        public static void SetFloat(string key, float value) => Data.Floats[key] = value;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetString(string key, string value) => Data.Strings[key] = value;
        public static void DeleteAll() => store = new Store();
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
    }

    public class AudioSource : Component
    {
        public void Play()
        {
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Component
    {
        /// <summary>The state it was last told to play.</summary>
        public string state;

        public void Play(string stateName) => state = stateName;

        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Sprite : Object
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public class SerializeField : Attribute
    {
    }
}
