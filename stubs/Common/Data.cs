// The stand-ins' data files (stubs/**/*.json), embedded in the stubs assembly.
using System.IO;

namespace Stubs
{
    public static class Data
    {
        public static string Read(string name)
        {
            using var s = typeof(Data).Assembly.GetManifestResourceStream(name);
            return new StreamReader(s).ReadToEnd();
        }
    }
}
