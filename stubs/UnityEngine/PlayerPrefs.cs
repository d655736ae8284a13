// Stand-in for the Unity engine: PlayerPrefs kept in a JSON file that Save writes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json";
        static Dictionary<string, JsonElement> data;

        // Where the values live; setting it reads that file afresh.
        public static string path { get => file; set { file = value; data = null; } }

        static Dictionary<string, JsonElement> Data => data ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = JsonSerializer.SerializeToElement(value);
        public static void SetString(string key, string value) => Data[key] = JsonSerializer.SerializeToElement(value);
        /// <summary>
        /// Only this call writes the file; Unity also writes preferences when the application
        /// quits.
        /// </summary>
        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Data));
    }
}
