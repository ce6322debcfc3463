// Stand-in for the plugins Plugin.CurrentActivity, Plugin.StoreReview, ShortcutBadger (ME.Leolin.Shortcutbadger) and
// Xamarin.GooglePlayServices.Basement (Android.Gms.Security), written from this app's calls.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        Context AppContext { get; }
        void Init(Application application);
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    /// <summary>Follows the activity lifecycle once Init(Application) is called; until then the device's current activity.</summary>
    internal sealed class CurrentActivityImplementation : Java.Lang.Object, ICurrentActivity, IActivityLifecycleCallbacks
    {
        private Activity activity;
        private bool tracking;

        public Activity Activity { get => activity ?? DeviceRuntime.CurrentActivity; set => activity = value; }
        public Context AppContext => Application.Context;

        public void Init(Application application)
        {
            if (tracking)
                return;
            tracking = true;
            application.RegisterActivityLifecycleCallbacks(this);
        }

        public void Init(Activity activity, Bundle bundle)
        {
            Init(activity.Application);
            this.activity = activity;
        }

        public void OnActivityCreated(Activity a, Bundle savedInstanceState) => activity = a;
        public void OnActivityStarted(Activity a) => activity = a;
        public void OnActivityResumed(Activity a) => activity = a;
        public void OnActivityPaused(Activity a) { }
        public void OnActivityStopped(Activity a) { }
        public void OnActivitySaveInstanceState(Activity a, Bundle outState) { }
        public void OnActivityDestroyed(Activity a) { if (activity == a) activity = null; }
    }
}

namespace Plugin.StoreReview
{
    public interface IStoreReview
    {
        void OpenStoreListing(string appId);
        void OpenStoreReviewPage(string appId);
        Task RequestReview(bool testMode);
    }

    public static class CrossStoreReview
    {
        public static IStoreReview Current { get; } = new StoreReviewImplementation();
    }

    /// <summary>There is no store: requests are recorded on the device.</summary>
    internal sealed class StoreReviewImplementation : IStoreReview
    {
        public void OpenStoreListing(string appId) => DeviceRuntime.AddEvent("intent", "store listing " + appId, 10);
        public void OpenStoreReviewPage(string appId) => DeviceRuntime.AddEvent("intent", "store review " + appId, 10);
        public Task RequestReview(bool testMode)
        {
            DeviceRuntime.AddEvent("review", "in-app review requested", 10);
            return Task.CompletedTask;
        }
    }
}

namespace ME.Leolin.Shortcutbadger
{
    public static class ShortcutBadger
    {
        /// <summary>
        /// Sets no badge and returns true for any count or context, while the library's
        /// ShortcutBadger returns false when the launcher cannot show badges.
        /// </summary>
        public static bool ApplyCount(Context context, int badgeCount) => true;
        public static bool RemoveCount(Context context) => true;
    }
}

namespace Android.Gms.Security
{
    public static class ProviderInstaller
    {
        /// <summary>
        /// This stub does nothing, while the Play services ProviderInstaller updates the device's
        /// security provider and throws when Google Play services is missing or needs repair.
        /// </summary>
        public static void InstallIfNeeded(Context context) { }
    }
}
