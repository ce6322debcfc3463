// Stand-in for the Xamarin.Firebase.Crashlytics binding (Firebase.Crashlytics), written from this app's calls:
// nothing is sent; each call is written to the device log (Android.Util.Log, tag FirebaseCrashlytics).
namespace Firebase.Crashlytics
{
    public class FirebaseCrashlytics : Java.Lang.Object
    {
        private const string Tag = "FirebaseCrashlytics";

        public static FirebaseCrashlytics Instance { get; } = new FirebaseCrashlytics();

        public void SetUserId(string identifier) => Android.Util.Log.Debug(Tag, "setUserId " + identifier);

        public void SetCustomKey(string key, string value) => Android.Util.Log.Debug(Tag, "setCustomKey " + key + "=" + value);

        public void Log(string message) => Android.Util.Log.Debug(Tag, "log " + message);

        public void RecordException(Java.Lang.Throwable throwable) => Android.Util.Log.Debug(Tag, "recordException " + throwable);
    }
}
