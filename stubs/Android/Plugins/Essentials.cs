// Stand-in for the Android part of Xamarin.Essentials (Platform, DeviceInfo), written from this app's calls.
// The package's netstandard build has no Platform class and throws for DeviceInfo, so the app does not reference it.
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle) { }
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }

    public static class DeviceInfo
    {
        public static string Model => Build.Model;
    }
}
