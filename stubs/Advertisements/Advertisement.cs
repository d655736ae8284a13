// Plain stand-in for the Unity Ads service: placements are ready once initialised; a shown video
// prints and finishes.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool ready;

        public static void Initialize(string gameId)
        {
            ready = true;
            Console.WriteLine("[unityads] initialised " + gameId);
        }

        public static bool IsReady(string placementId) => ready;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[unityads] " + placementId + " shown");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
