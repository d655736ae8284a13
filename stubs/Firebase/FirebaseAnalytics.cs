// Plain stand-in for the Firebase Analytics service: each event is printed with its parameters.
using System;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string text;
        public Parameter(string name, long value) { text = name + "=" + value; }
        public Parameter(string name, double value) { text = name + "=" + value; }
        public Parameter(string name, string value) { text = name + "=" + value; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventViewItem = "view_item";
        public static void LogEvent(string name, params Parameter[] parameters)
            => Console.WriteLine("[firebase] " + name + string.Concat(parameters.Select(p => " " + p.text)));
    }
}
