// Stand-in for Mono.Android (Android.OS), written from this app's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Base = 1, Kitkat = 19, Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31,
    }

    /// <summary>The device identity: an API 29 phone.</summary>
    public static class Build
    {
        public static string Device => "standin";
        public static string Model => "Stand-in Phone";
        public static string Manufacturer => "NewLoyalty";
        public static string Brand => "standin";
        public static string Tags => "release-keys";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
            public static string Release => "10";
        }
    }

    /// <summary>Key/value extras, as android.os.Bundle.</summary>
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> map = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) PutAll(other); }

        public int Size() => map.Count;
        public bool IsEmpty => map.Count == 0;
        public ICollection<string> KeySet() => map.Keys.ToList();
        public bool ContainsKey(string key) => map.ContainsKey(key);
        public void Remove(string key) => map.Remove(key);
        public void Clear() => map.Clear();
        public void PutAll(Bundle bundle) { foreach (var pair in bundle.map) map[pair.Key] = pair.Value; }
        public Java.Lang.Object Get(string key) => Java.Lang.Object.Wrap(map.TryGetValue(key, out var v) ? v : null);
        internal object Raw(string key) => map.TryGetValue(key, out var v) ? v : null;
        internal void PutRaw(string key, object value) => map[key] = value;

        private T Read<T>(string key, T defaultValue) => map.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public void PutString(string key, string value) => map[key] = value;
        public string GetString(string key) => Read<string>(key, null);
        public string GetString(string key, string defaultValue) => Read(key, defaultValue);
        public void PutInt(string key, int value) => map[key] = value;
        public int GetInt(string key) => Read(key, 0);
        public int GetInt(string key, int defaultValue) => Read(key, defaultValue);
        public void PutLong(string key, long value) => map[key] = value;
        public long GetLong(string key) => Read(key, 0L);
        public long GetLong(string key, long defaultValue) => Read(key, defaultValue);
        public void PutBoolean(string key, bool value) => map[key] = value;
        public bool GetBoolean(string key) => Read(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Read(key, defaultValue);
        public void PutDouble(string key, double value) => map[key] = value;
        public double GetDouble(string key) => Read(key, 0d);
        public double GetDouble(string key, double defaultValue) => Read(key, defaultValue);
        public void PutFloat(string key, float value) => map[key] = value;
        public float GetFloat(string key) => Read(key, 0f);
        public void PutBundle(string key, Bundle value) => map[key] = value;
        public Bundle GetBundle(string key) => Read<Bundle>(key, null);
        public void PutStringArray(string key, string[] value) => map[key] = value;
        public string[] GetStringArray(string key) => Read<string[]>(key, null);
        public void PutStringArrayList(string key, IList<string> value) => map[key] = value;
        public IList<string> GetStringArrayList(string key) => Read<IList<string>>(key, null);
        public void PutIntArray(string key, int[] value) => map[key] = value;
        public int[] GetIntArray(string key) => Read<int[]>(key, null);
        public void PutSerializable(string key, Java.IO.ISerializable value) => map[key] = value;
        public Java.IO.ISerializable GetSerializable(string key) => Read<Java.IO.ISerializable>(key, null);
        public void PutParcelable(string key, IParcelable value) => map[key] = value;
        public Java.Lang.Object GetParcelable(string key) => Read<IParcelable>(key, null) as Java.Lang.Object;

        public override string ToString() => "Bundle[" + string.Join(", ", map.Select(p => p.Key + "=" + p.Value)) + "]";
    }

    public interface IParcelable : IJavaObject { }

    public interface IBinder : IJavaObject { }

    public class Binder : Java.Lang.Object, IBinder { }

    /// <summary>The UI thread's message loop (there is one: the main looper).</summary>
    public sealed class Looper : Java.Lang.Object
    {
        private Looper() { }
        public static Looper MainLooper { get; } = new Looper();
        public static Looper MyLooper() => DeviceRuntime.IsUiThread ? MainLooper : null;
        public bool IsCurrentThread => DeviceRuntime.IsUiThread;
    }

    /// <summary>Posts actions to the UI thread's queue.</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        /// <summary>
        /// The looper is ignored, so this handler, like every other, posts to the UI thread.
        /// </summary>
        public Handler(Looper looper) { }

        /// <summary>
        /// Both Post and PostDelayed always return true, without the false Android gives when the
        /// looper is quitting.
        /// </summary>
        public bool Post(Action action) { DeviceRuntime.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { DeviceRuntime.Post(action, delayMillis); return true; }
        public void RemoveCallbacks(Action action) => DeviceRuntime.RemoveCallbacks(action);
    }

    public static class SystemClock
    {
        public static long UptimeMillis() => DeviceRuntime.UptimeMillis;
        /// <summary>
        /// Android's ElapsedRealtime also counts deep sleep; here it is the same value as
        /// UptimeMillis.
        /// </summary>
        public static long ElapsedRealtime() => DeviceRuntime.UptimeMillis;
    }

    /// <summary>Shared storage lives under the device's data directory, in "sdcard".</summary>
    public static class Environment
    {
        public static string DirectoryDcim => "DCIM";
        public static string DirectoryDownloads => "Download";
        public static string DirectoryPictures => "Pictures";
        public static string ExternalStorageState => "mounted";
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.IO.Path.Combine(DeviceRuntime.DataDir, "sdcard"));
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(System.IO.Path.Combine(ExternalStorageDirectory.Path, type));
    }
}
