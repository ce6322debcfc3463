// Stand-in for the Adobe Mobile SDK binding (Com.Adobe.Mobile), written from this app's calls. Nothing is sent.
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;

namespace Com.Adobe.Mobile
{
    public static class Config
    {
        public static string UserIdentifier { get; set; }
        public static void SetContext(Context context) { }
        public static void OverrideConfigStream(Stream stream) => stream?.Dispose();
        public static void CollectLifecycleData(Activity activity) { }
        public static void CollectLifecycleData(Activity activity, IDictionary<string, Java.Lang.Object> contextData) { }
        public static void PauseCollectingLifecycleData() { }
    }

    public static class Analytics
    {
        public static string TrackingIdentifier => "";
        public static void TrackAction(string action, IDictionary<string, Java.Lang.Object> contextData) { }
        public static void TrackState(string state, IDictionary<string, Java.Lang.Object> contextData) { }
    }

    public static class Visitor
    {
        /// <summary>
        /// Returns the URL unchanged, while the Adobe SDK appends the visitor's identifiers as
        /// query parameters.
        /// </summary>
        public static string AppendToURL(string url) => url;
    }
}

namespace Com.Adobe.Mobile.Target
{
    public class TargetLocationRequest : Java.Lang.Object { }
}
