// Stand-in for Mono.Android (Android, Android.Util, Android.Animation, Android.Locations, Android.Net, Android.Net.Wifi,
// Android.Provider, Android.Preferences, Android.Telephony, Android.Opengl), written from this app's calls.
using System;
using System.IO;
using Path = System.IO.Path;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
            public const string Internet = "android.permission.INTERNET";
        }
    }

    /// <summary>The platform's own resources (android.R).</summary>
    public static class Resource
    {
        public static class Color
        {
            public const int Transparent = 17170445;
            public const int White = 17170443;
            public const int Black = 17170444;
        }

        public static class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
        }
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3 }

    [Flags]
    public enum Base64Flags { Default = 0, NoPadding = 1, NoWrap = 2 }

    public class AndroidRuntimeException : Java.Lang.RuntimeException
    {
        public AndroidRuntimeException(string message) : base(message) { }
    }

    public interface IAttributeSet : IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceURI, string name);
        bool GetAttributeBooleanValue(string namespaceURI, string attribute, bool defaultValue);
        int GetAttributeIntValue(string namespaceURI, string attribute, int defaultValue);
        int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue);
        string IdAttribute { get; }
        string PositionDescription { get; }
    }

    /// <summary>The device's screen: 1080x1920 pixels at density 3 (480 dpi).</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3f;
        public int DensityDpi { get; set; } = 480;
        public float ScaledDensity { get; set; } = 3f;
        public float Xdpi { get; set; } = 480f;
        public float Ydpi { get; set; } = 480f;

        internal void CopyFrom(DisplayMetrics o)
        {
            WidthPixels = o.WidthPixels; HeightPixels = o.HeightPixels; Density = o.Density; DensityDpi = o.DensityDpi;
            ScaledDensity = o.ScaledDensity; Xdpi = o.Xdpi; Ydpi = o.Ydpi;
        }
    }

    public static class TypedValue
    {
        /// <summary>
        /// Pt comes back unchanged, while Android multiplies by Xdpi / 72; in and mm fall through
        /// the same way.
        /// </summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
            => unit == ComplexUnitType.Dip ? value * metrics.Density : unit == ComplexUnitType.Sp ? value * metrics.ScaledDensity : value;
    }

    /// <summary>The device log: lines appended to DataDir/logcat.txt.</summary>
    public static class Log
    {
        private static int Write(string level, string tag, string msg)
        {
            lock (typeof(Log))
                File.AppendAllText(Path.Combine(DeviceRuntime.DataDir, "logcat.txt"), DateTime.Now.ToString("HH:mm:ss.fff") + " " + level + "/" + tag + ": " + msg + "\n");
            // Android's Log methods return the number of bytes written; this stub always returns
            // 0.
            return 0;
        }

        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Verbose(string tag, string msg) => Write("V", tag, msg);
    }

    public static class Base64
    {
        public static byte[] Decode(string str, Base64Flags flags) => Convert.FromBase64String(str);
        /// <summary>
        /// The flags are ignored in both directions, so NoWrap and NoPadding make no difference,
        /// whereas Android's Default flag wraps lines every 76 characters and NoPadding drops the
        /// trailing '='.
        /// </summary>
        public static string EncodeToString(byte[] input, Base64Flags flags) => Convert.ToBase64String(input);
    }
}

namespace Android.Animation
{
    /// <summary>Animates to the end value at once: Start queues one update with the last value.</summary>
    public class ValueAnimator : Java.Lang.Object
    {
        private int[] values;
        public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { values = values, AnimatedValue = values[0] };
        public Java.Lang.Object AnimatedValue { get; private set; }
        public long Duration { get; private set; } = 300;
        public bool IsStarted { get; private set; }
        public bool IsRunning { get; private set; }
        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public ValueAnimator SetDuration(long duration) { Duration = duration; return this; }
        public void Start()
        {
            IsStarted = IsRunning = true;
            DeviceRuntime.Post(() =>
            {
                if (!IsRunning)
                    return;
                AnimatedValue = values[values.Length - 1];
                Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
                IsStarted = IsRunning = false;
            });
        }
        public void Pause() => IsRunning = false;
        public void Cancel() => IsStarted = IsRunning = false;
        public void RemoveAllListeners() { }
        public void RemoveAllUpdateListeners() => Update = null;

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
            public ValueAnimator Animation { get; }
        }
    }
}

namespace Android.Locations
{
    public enum Accuracy { NoRequirement = 0, Fine = 1, Coarse = 2 }
    public enum Power { NoRequirement = 0, Low = 1, Medium = 2, High = 3 }
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
        public Power PowerRequirement { get; set; }
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras);
    }

    /// <summary>The device stands in Milan (45.4642 N, 9.19 E) unless the host's "location" command moves it or turns
    /// location off (Position null); a requested update arrives on the UI thread.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        public static (double Latitude, double Longitude)? Position { get; set; } = (45.4642, 9.19);
        static LocationManager() => DeviceRuntime.Resetting += () => Position = (45.4642, 9.19);
        private static Location Here(string provider) => new Location(provider) { Latitude = Position?.Latitude ?? 0, Longitude = Position?.Longitude ?? 0 };
        /// <summary>
        /// The provider name is ignored; every provider is enabled exactly when Position is set.
        /// </summary>
        public bool IsProviderEnabled(string provider) => Position != null;
        public Location GetLastKnownLocation(string provider) => Position == null ? null : Here(provider);
        public void RequestSingleUpdate(Criteria criteria, ILocationListener listener, Looper looper)
            => DeviceRuntime.Post(() => listener.OnLocationChanged(Here(GpsProvider)));
        /// <summary>
        /// Only one update is posted, where Android keeps delivering them until RemoveUpdates;
        /// minTime and minDistance are ignored.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
            => DeviceRuntime.Post(() => listener.OnLocationChanged(Here(provider)));
        public void RemoveUpdates(ILocationListener listener) { }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string text;
        private Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));

        public string Scheme => text.Contains(':') ? text.Substring(0, text.IndexOf(':')) : null;
        public string LastPathSegment => text.TrimEnd('/').Substring(text.TrimEnd('/').LastIndexOf('/') + 1);
        public string Host => System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u.Host : null;
        /// <summary>
        /// System.Uri keeps percent escapes in AbsolutePath, whereas Android's getPath decodes
        /// them.
        /// </summary>
        public string Path => System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u.AbsolutePath : null;
        public override string ToString() => text;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        /// <summary>
        /// The network is always reported as connected, whatever the host's state.
        /// </summary>
        public bool IsConnected => true;
        public bool IsConnectedOrConnecting => true;
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo { get; } = new NetworkInfo();
    }
}

namespace Android.Net.Wifi
{
    public class WifiInfo : Java.Lang.Object
    {
        /// <summary>127.0.0.1 as Android gives it (little-endian).</summary>
        public int IpAddress => 0x0100007F;
    }

    public class WifiManager : Java.Lang.Object
    {
        public WifiInfo ConnectionInfo { get; } = new WifiInfo();
    }
}

namespace Android.Provider
{
    public enum ThumbnailKind { MiniKind = 1, FullScreenKind = 2, MicroKind = 3 }

    public static class MediaStore
    {
        public static class Images
        {
            public static class ImageColumns
            {
                public const string Title = "title";
                public const string DisplayName = "_display_name";
                public const string Description = "description";
                public const string MimeType = "mime_type";
                public const string DateAdded = "date_added";
                public const string DateTaken = "datetaken";
            }

            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");
            }

            public static class Thumbnails
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/thumbnails");
                /// <summary>
                /// The media store is never read; zero bytes are decoded instead of the stored
                /// thumbnail.
                /// </summary>
                public static Bitmap GetThumbnail(ContentResolver cr, long origId, ThumbnailKind kind, Java.Lang.Object options)
                    => BitmapFactory.DecodeByteArray(new byte[0], 0, 0);

                public static class InterfaceConsts
                {
                    public const string Kind = "kind";
                    public const string ImageId = "image_id";
                    public const string Height = "height";
                    public const string Width = "width";
                }
            }
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
            => context.GetSharedPreferences(DeviceRuntime.PackageName + "_preferences", FileCreationMode.Private);
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        /// <summary>
        /// The operator name is always empty.
        /// </summary>
        public string NetworkOperatorName => "";
    }
}

namespace Android.Opengl
{
    public static class GLES20
    {
        public const int GlMaxTextureSize = 3379;
    }
}
