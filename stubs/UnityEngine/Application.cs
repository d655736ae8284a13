// Stand-in for the Unity engine: Application, Screen, Time, Debug, Random, Resources and JsonUtility.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string loadedLevelName => Engine.sceneName;
        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);
        public static void LoadLevel(string name) => Engine.Load(name);
        public static AsyncOperation LoadLevelAsync(string name) => Engine.LoadAsync(name);
        public static AsyncOperation LoadLevelAsync(int index) => Engine.LoadAsync(Engine.SceneAt(index));
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // Assets match by file name less its last extension, as Unity names them.
        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => Path.GetRelativePath(dir, Path.ChangeExtension(f, null)) == path) : null;
            // Everything comes back as a TextAsset, so asking for another asset type gives null
            // here, where Unity loads an asset of that type.
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// This also writes public properties, which Unity's JsonUtility leaves out.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
    }
}
