/*
 * Answers device questions for shared code through Android and Xamarin.Essentials APIs: OS type,
 * model and SDK level, language, screen resolution, connectivity, root status and Wi-Fi IP. The
 * device ID is generated once as a random UUID and kept in the shared settings, so later calls
 * return the same value. Console logging passes through a global switch.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using Android.Views;
using Java.Util;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Utils;
using Xamarin.Essentials;

namespace NewLoyalty.Droid.Application.Utility.Boot
{
    public class DeviceManager : IGetDevice
    {
        /// <summary>
        /// Log tag used by LogToConsole.
        /// </summary>
        private static string TAG = "NewLoyalty";

        public string OS => Constants.ANDROID;

        /// <summary>
        /// Each read calls GetDeviceId, which may create and store the ID on first use.
        /// </summary>
        public string ID => GetDeviceId();

        public string FROM => Constants.SMARTPHONE;

        public string Type => "android";

        /// <summary>
        /// The SDK level comes from an enum's ToString, so a named level prints its member name
        /// rather than its number.
        /// </summary>
        public string Device => DeviceInfo.Model + "- version: " + GetSystemVersion();



        public string GetLanguage() => Java.Util.Locale.Default.Language;

        /// <summary>
        /// Reads the metrics of the default display and formats them as width by height, for
        /// example "1080x2340".
        /// </summary>
        public string GetResolution()
        {
            var windowManager = Android.App.Application.Context.GetSystemService(Android.App.Application.WindowService).JavaCast<IWindowManager>();
            var displayMetrics = new DisplayMetrics();
            windowManager.DefaultDisplay.GetMetrics(displayMetrics);

            int width = displayMetrics.WidthPixels;
            int height = displayMetrics.HeightPixels;

            return $"{width}x{height}";
        }


        public string GetDeviceId()
        {
            string uniqueID = ServiceBoot.Instance.GetShareSettings.GetString("ID_DISPOSITIVO", false);
            // When no ID is stored, a new random UUID is created and saved under "ID_DISPOSITIVO",
            // so the first call fixes the value for later reads.
            if (string.IsNullOrEmpty(uniqueID))
            {
                uniqueID = UUID.RandomUUID().ToString();
                ServiceBoot.Instance.GetShareSettings.Set("ID_DISPOSITIVO", uniqueID, true);
            }
            return uniqueID;
        }

        public string GetSystemVersion() => Build.VERSION.SdkInt.ToString();

        public string GetDeviceName() => Build.Device;
        public string GetDeviceNameForChat()
        {
            return DeviceInfo.Model;
        }

        public string GetOsMobile()
        {
            return "android";
        }

        /// <summary>
        /// Returns false when the connectivity service or the active network is missing. It returns
        /// true while a connection is still being set up.
        /// </summary>
        public bool HasInternetConnection()
        {
            var connectivityManager = (ConnectivityManager)Android.App.Application.Context.GetSystemService(Android.App.Application.ConnectivityService);
            NetworkInfo activeConnection = null;
            if (connectivityManager != null)
                activeConnection = connectivityManager.ActiveNetworkInfo;
            return activeConnection != null && activeConnection.IsConnectedOrConnecting;
        }

        public bool IsDeviceRoot()
        {
            return RootChecker.IsDeviceRooted;
        }

        /// <summary>
        /// The Wi-Fi IP address. The int is used as IPAddress
        /// expects, so the little-endian value Android gives reads in the usual order.
        /// </summary>
        public string GetIpAddress()
        {
            try
            {
                var wifiManager = (WifiManager)Android.App.Application.Context.GetSystemService(Context.WifiService);

                return new IPAddress(wifiManager.ConnectionInfo.IpAddress).ToString();
            }
            catch (Exception ex)
            {
                // Any failure while reading the Wi-Fi state is logged and gives an empty string.
                Logger.Log(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes to the Android log under TAG only when Constants.IsConsoleLogEnabled is set.
        /// </summary>
        public void LogToConsole(String text) {
            if (Constants.IsConsoleLogEnabled) {
                Log.Info(TAG, text);
            }
        }
    }
}
