// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: no ad is shown. Show reports
// result at once, Finished unless a test set another.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        public static bool isSupported = true;
        public static ShowResult result = ShowResult.Finished;
        static bool initialized;

        public static void Initialize(string gameId) => initialized = true;
        public static bool IsReady(string placementId) => isSupported && initialized;
        public static void Show(string placementId, ShowOptions options) => options.resultCallback(result);
    }
}
