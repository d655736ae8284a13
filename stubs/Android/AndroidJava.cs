// Stand-in for the Android device behind Unity's AndroidJavaClass / AndroidJavaObject: the Unity
// activity, its package manager and package info, and the kit's Java helper, answered from
// device.json. Any other class or method throws, as a missing Java class would.
using System;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        static JsonNode device;
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className, true)
        {
            if (Application.platform != RuntimePlatform.Android) throw new AndroidJavaException("AndroidJavaObject is only supported on Android");
            if (className != "com.unity3d.player.UnityPlayer" && className != "broadcast.zaldato.com.imobroadcast.MainActivity")
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        // The device's own objects, handed out by calls.
        AndroidJavaObject(string className, bool device) { this.className = className; }

        static JsonNode Device => device ??= JsonNode.Parse(Stubs.Data.Read("Android/device.json"));

        public void Call(string method, params object[] args) => Call<object>(method, args);

        public T Call<T>(string method, params object[] args)
        {
            // Arguments are ignored here except the package name given to getPackageInfo, where
            // Unity hands every argument on to the Java method.
            object result = (className, method) switch
            {
                ("activity", "getPackageManager") => new AndroidJavaObject("packageManager", true),
                ("activity", "getPackageName") => (string)Device["packageName"],
                ("packageManager", "getPackageInfo") when (string)args[0] == (string)Device["packageName"] => new AndroidJavaObject("packageInfo", true),
                ("broadcast.zaldato.com.imobroadcast.MainActivity", "setContext") => null,
                ("broadcast.zaldato.com.imobroadcast.MainActivity", "zaldatoGetVersionCode") => (int)Device["versionCode"],
                ("broadcast.zaldato.com.imobroadcast.MainActivity", "zaldatoGetReferrer") => (string)Device["referrer"],
                ("broadcast.zaldato.com.imobroadcast.MainActivity", "phoneInfo") => Device["phoneInfo"].ToJsonString(),
                _ => throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + method)
            };
            return (T)result;
        }

        public T Get<T>(string field) => className == "packageInfo" && Device[field] != null
            ? Device[field].GetValue<T>() : throw new AndroidJavaException("java.lang.NoSuchFieldError: " + field);

        public T GetStatic<T>(string field) => className == "com.unity3d.player.UnityPlayer" && field == "currentActivity"
            ? (T)(object)new AndroidJavaObject("activity", true) : throw new AndroidJavaException("java.lang.NoSuchFieldError: " + field);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class goes through the same Android-only and known-name checks as an object here,
        /// where Unity's AndroidJavaClass wraps the Java class without creating an instance of it.
        /// </summary>
        public AndroidJavaClass(string className) : base(className) { }
    }
}
