// Stand-in for Mono.Android (Android.Content, Android.Content.PM, Android.Content.Res), written from this app's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Path = System.IO.Path;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0, Append = 32768, WorldReadable = 1, WorldWriteable = 2 }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, ClearTop = 0x04000000,
        ReorderToFront = 0x00020000, ClearTask = 0x00008000, NoAnimation = 0x00010000,
    }

    /// <summary>Services, resources, preferences and activity starts, all served by the device.</summary>
    public class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string LayoutInflaterService = "layout_inflater";
        public const string WindowService = "window";
        public const string ConnectivityService = "connectivity";
        public const string WifiService = "wifi";
        public const string LocationService = "location";
        public const string InputMethodService = "input_method";
        public const string ClipboardService = "clipboard";
        public const string TelephonyService = "phone";
        public const string VibratorService = "vibrator";

        private static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        private static Resources resources;
        private static AssetManager assets;

        public Context() { }
        protected Context(IntPtr handle, JniHandleOwnership transfer) { }

        public virtual Context ApplicationContext => DeviceRuntime.Application;
        public virtual Resources Resources => resources ??= new Resources();
        public virtual AssetManager Assets => assets ??= new AssetManager();
        public virtual string PackageName => DeviceRuntime.PackageName;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual Looper MainLooper => Looper.MainLooper;
        public virtual Java.IO.File FilesDir => Dir("files");
        public virtual Java.IO.File CacheDir => Dir("cache");
        public virtual Java.IO.File GetExternalFilesDir(string type) => Dir(Path.Combine("sdcard", "Android", "data", DeviceRuntime.PackageName, type ?? ""));

        private static Java.IO.File Dir(string name)
        {
            var dir = new Java.IO.File(Path.Combine(DeviceRuntime.DataDir, name));
            dir.Mkdirs();
            return dir;
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            if (name == LayoutInflaterService)
                return new LayoutInflater(this);
            lock (services)
            {
                if (!services.TryGetValue(name, out var service))
                {
                    // Clipboard, telephony and vibrator names fall to null here, and that null is
                    // cached, unlike Android, which returns a manager for each of them.
                    service = name switch
                    {
                        NotificationService => new NotificationManager(),
                        WindowService => new WindowManagerImpl(),
                        ConnectivityService => new Android.Net.ConnectivityManager(),
                        WifiService => new Android.Net.Wifi.WifiManager(),
                        LocationService => new Android.Locations.LocationManager(),
                        InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                        _ => null,
                    };
                    services[name] = service;
                }
                return service;
            }
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
        public Drawable GetDrawable(int id) => Resources.GetDrawable(id);
        public Color GetColor(int id) => Resources.GetColor(id);
        /// <summary>
        /// Every permission is reported as granted here, whereas Android answers Denied for a
        /// dangerous permission the user has not granted.
        /// </summary>
        public Permission CheckSelfPermission(string permission) => Permission.Granted;

        public virtual void StartActivity(Intent intent) => ActivityStack.Start(intent, null, null, -1);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        /// <summary>
        /// No receiver is ever reached in this stub; Android delivers the broadcast to matching
        /// registered receivers.
        /// </summary>
        public virtual void SendBroadcast(Intent intent) { }
        /// <summary>
        /// Nothing is started here and the intent's component is returned as is, whereas Android
        /// starts the service and returns null when none matches.
        /// </summary>
        public virtual ComponentName StartService(Intent intent) => intent.Component;
        public virtual bool StopService(Intent intent) => true;
    }

    public class ContextWrapper : Context
    {
        private readonly Context baseContext;
        public ContextWrapper() { }
        public ContextWrapper(Context context) { baseContext = context; }
        protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer) { }
        public Context BaseContext => baseContext ?? ContextImpl.Instance;
    }

    internal sealed class ContextImpl : Context
    {
        public static readonly ContextImpl Instance = new ContextImpl();
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string package, string className) { PackageName = package; ClassName = className; }
        public ComponentName(Context context, Type type) : this(DeviceRuntime.PackageName, type.FullName) { Type = type; }
        public string PackageName { get; }
        public string ClassName { get; }
        /// <summary>
        /// Gives the full class name, unlike Android, which shortens it when it begins with the
        /// package name.
        /// </summary>
        public string ShortClassName => ClassName;
        internal Type Type { get; }
    }

    /// <summary>A request to start an activity (or to hand an action to another app), with its extras.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";

        private Bundle extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }
        public Intent(Intent other)
        {
            Action = other.Action; Data = other.Data; Component = other.Component; Flags = other.Flags; Type = other.Type; Package = other.Package;
            if (other.extras != null) extras = new Bundle(other.extras);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string DataString => Data?.ToString();
        public ComponentName Component { get; set; }
        public ActivityFlags Flags { get; set; }
        public string Type { get; set; }
        public string Package { get; set; }
        public ICollection<string> Categories { get; } = new List<string>();
        public Bundle Extras => extras;
        private Bundle Bag => extras ??= new Bundle();

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent SetClass(Context context, Type type) { Component = new ComponentName(context, type); return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }
        /// <summary>
        /// Returns the target intent itself, unlike Android, which wraps it in a new chooser intent
        /// carrying the target and the title.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) => target;

        public Intent PutExtra(string name, string value) { Bag.PutString(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Bag.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, int value) { Bag.PutInt(name, value); return this; }
        public Intent PutExtra(string name, long value) { Bag.PutLong(name, value); return this; }
        public Intent PutExtra(string name, double value) { Bag.PutDouble(name, value); return this; }
        public Intent PutExtra(string name, float value) { Bag.PutFloat(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { Bag.PutStringArray(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { Bag.PutBundle(name, value); return this; }
        public Intent PutExtra(string name, Java.IO.ISerializable value) { Bag.PutSerializable(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { Bag.PutParcelable(name, value); return this; }
        public Intent PutStringArrayListExtra(string name, IList<string> value) { Bag.PutStringArrayList(name, value); return this; }
        public Intent PutExtras(Bundle extras) { Bag.PutAll(extras); return this; }
        public Intent PutExtras(Intent src) { if (src.extras != null) Bag.PutAll(src.extras); return this; }

        public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);
        public string GetStringExtra(string name) => extras?.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);
        public int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => extras == null ? defaultValue : extras.GetLong(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => extras == null ? defaultValue : extras.GetDouble(name, defaultValue);
        public string[] GetStringArrayExtra(string name) => extras?.GetStringArray(name);
        public IList<string> GetStringArrayListExtra(string name) => extras?.GetStringArrayList(name);
        public Bundle GetBundleExtra(string name) => extras?.GetBundle(name);
        public Java.IO.ISerializable GetSerializableExtra(string name) => extras?.GetSerializable(name);
        public Java.Lang.Object GetParcelableExtra(string name) => extras?.GetParcelable(name);

        /// <summary>An app activity for the component, another app for the platform actions (android.*), else null.</summary>
        public ComponentName ResolveActivity(PackageManager pm)
        {
            if (Component != null)
                return Component.Type != null ? Component : null;
            // Any action starting with android. resolves to a placeholder component, while Android
            // checks the installed apps; an explicit component resolves only when it was built
            // from a Type.
            return Action != null && Action.StartsWith("android.", StringComparison.Ordinal) ? new ComponentName("android", "external") : null;
        }

        public override string ToString()
            => "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "") + (Component != null ? "cmp=" + Component.ClassName + " " : "") + "}";
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public interface ISharedPreferences : IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        ISharedPreferencesEditor Remove(string key);
    }

    /// <summary>Preferences of one name, kept in DataDir/shared_prefs/NAME.json.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> all = new Dictionary<string, SharedPreferences>();
        private readonly string file;
        private readonly Dictionary<string, JsonElement> map;

        static SharedPreferences() => DeviceRuntime.Resetting += () => { lock (all) all.Clear(); };

        private SharedPreferences(string file)
        {
            this.file = file;
            map = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
        }

        public static SharedPreferences Get(string name)
        {
            var file = Path.Combine(DeviceRuntime.DataDir, "shared_prefs", name + ".json");
            lock (all)
            {
                if (!all.TryGetValue(file, out var prefs))
                    all[file] = prefs = new SharedPreferences(file);
                return prefs;
            }
        }

        private bool TryGet(string key, out JsonElement value) { lock (map) return map.TryGetValue(key, out value); }

        /// <summary>
        /// Each value comes back as its JSON text here, so numbers and booleans are strings, unlike
        /// Android, which returns them as boxed Integer, Boolean and so on.
        /// </summary>
        public IDictionary<string, object> All { get { lock (map) return map.ToDictionary(p => p.Key, p => (object)p.Value.ToString()); } }
        public bool Contains(string key) => TryGet(key, out _);
        public ISharedPreferencesEditor Edit() => new Editor(this);
        /// <summary>
        /// In these getters a stored value of another JSON kind gives the default, whereas Android
        /// throws ClassCastException when the key holds a different type.
        /// </summary>
        public bool GetBoolean(string key, bool defValue) => TryGet(key, out var v) && (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) ? v.GetBoolean() : defValue;
        public float GetFloat(string key, float defValue) => TryGet(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defValue;
        public int GetInt(string key, int defValue) => TryGet(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defValue;
        public long GetLong(string key, long defValue) => TryGet(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt64() : defValue;
        public string GetString(string key, string defValue) => TryGet(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defValue;
        public ICollection<string> GetStringSet(string key, ICollection<string> defValues)
            => TryGet(key, out var v) && v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(e => e.GetString()).ToList() : defValues;

        private void Write(Dictionary<string, object> changes, bool clear)
        {
            lock (map)
            {
                if (clear)
                    map.Clear();
                foreach (var pair in changes)
                {
                    if (pair.Value == null)
                        map.Remove(pair.Key);
                    else
                        map[pair.Key] = JsonSerializer.SerializeToElement(pair.Value);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, JsonSerializer.Serialize(map, new JsonSerializerOptions { WriteIndented = true }));
            }
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences prefs;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            private bool clear;
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }

            private ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
            /// <summary>
            /// Apply writes the file at once on the calling thread, unlike Android, which updates
            /// memory immediately and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            public bool Commit() { prefs.Write(changes, clear); changes.Clear(); clear = false; return true; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values?.ToArray());
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);
        }
    }

    /// <summary>The media store of the device: rows are kept in memory, streams go to files under DataDir/media.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
        private int nextId = 1;

        /// <summary>
        /// The values are discarded and no row is stored; the URI only gets the next counter value
        /// as its id, so the first insert on URL gives URL/1 and the next URL/2.
        /// </summary>
        public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values) => Android.Net.Uri.Parse(url + "/" + nextId++);
        /// <summary>
        /// Nothing is deleted and 1 is returned whatever the URL or selection.
        /// </summary>
        public int Delete(Android.Net.Uri url, string where, string[] selectionArgs) => 1;
        public Stream OpenOutputStream(Android.Net.Uri uri)
        {
            var dir = Path.Combine(DeviceRuntime.DataDir, "media");
            Directory.CreateDirectory(dir);
            // The stream goes to a .jpg file named by the URI's last segment, or to -1.jpg when
            // that segment is not a number.
            return File.Create(Path.Combine(dir, ContentUris.ParseId(uri) + ".jpg"));
        }
    }

    public class ContentValues : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public ContentValues() { }
        public ContentValues(int size) { }
        public void Put(string key, string value) => values[key] = value;
        public void Put(string key, int value) => values[key] = value;
        public void Put(string key, long value) => values[key] = value;
    }

    public static class ContentUris
    {
        public static long ParseId(Android.Net.Uri uri) => long.TryParse(uri.LastPathSegment, out var id) ? id : -1;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    [Flags]
    public enum PackageInfoFlags { MatchDefaultOnly = 0x10000 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
        public long LongVersionCode => VersionCode;
    }

    public class ResolveInfo : Java.Lang.Object { }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        /// <summary>
        /// Any package name gets this app's version here, whereas Android throws
        /// NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
            => new PackageInfo { PackageName = packageName, VersionName = DeviceRuntime.VersionName, VersionCode = DeviceRuntime.VersionCode };
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => GetPackageInfo(packageName, (int)flags);

        /// <summary>The device has a viewer for the common actions (web pages, dialer, PDF).</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
            => intent.ResolveActivity(this) != null ? new List<ResolveInfo> { new ResolveInfo() } : new List<ResolveInfo>();
    }
}

namespace Android.Content.Res
{
    [Flags]
    public enum ScreenLayout { SizeMask = 15, SizeSmall = 1, SizeNormal = 2, SizeLarge = 3, SizeXlarge = 4 }

    public class Configuration : Java.Lang.Object
    {
        public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeNormal;
    }

    /// <summary>The app's values resources (Resources/values/*.xml) and the screen of the device.</summary>
    public class Resources : Java.Lang.Object
    {
        private static readonly Android.Util.DisplayMetrics metrics = new Android.Util.DisplayMetrics();

        public Android.Util.DisplayMetrics DisplayMetrics => metrics;
        public Configuration Configuration { get; } = new Configuration();

        private static string Name(int id, string kind)
            => DeviceRuntime.ResourceName(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x") + " (" + kind + ")");

        private static string Value(int id, string kind)
            => DeviceRuntime.ValueOf(kind, Name(id, kind)) ?? throw new NotFoundException(kind + "/" + Name(id, kind) + " has no value");

        public string GetString(int id) => Value(id, "string");
        public string GetString(int id, params Java.Lang.Object[] formatArgs) => JavaFormat(GetString(id), formatArgs);
        public string[] GetStringArray(int id) => DeviceRuntime.ArrayOf(Name(id, "array"));
        public Color GetColor(int id) => Color.ParseResource(Value(id, "color"));
        public int GetInteger(int id) => int.Parse(Value(id, "integer"));
        public bool GetBoolean(int id) => Value(id, "bool") == "true";
        /// <summary>
        /// defPackage is ignored and the name is taken as a bare entry name, unlike Android, which
        /// also accepts the package:type/entry form.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) => DeviceRuntime.ResourceId(defType, name);
        public string GetResourceEntryName(int id) => Name(id, "entry");

        /// <summary>A dimension in pixels: dp and sp are scaled by the density, px taken as is.</summary>
        public float GetDimension(int id)
        {
            var text = Value(id, "dimen");
            var number = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            var value = float.Parse(number, System.Globalization.CultureInfo.InvariantCulture);
            // Only a px suffix is left unscaled; every other unit, sp, pt, in and mm included, is
            // multiplied by Density, unlike Android, which scales each unit by its own factor. For
            // example 8dp at Density 2 gives 16.
            return text.EndsWith("px") ? value : value * metrics.Density;
        }

        public int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));

        /// <summary>Drawables are blank: a shape (GradientDrawable) the app can colour.</summary>
        public Drawable GetDrawable(int id) => new GradientDrawable { ResourceId = id };

        internal static string JavaFormat(string format, Java.Lang.Object[] args)
        {
            var i = 0;
            // Only %s, %d and %f, optionally positional as %2$s, are replaced; width, precision
            // and flags such as %.2f stay as they are, and a specifier with no argument is left in
            // the text, where Java's String.format would throw. For example "%2$s-%s" with a and b
            // gives "b-a".
            var result = System.Text.RegularExpressions.Regex.Replace(format, @"%(\d+\$)?[sdf]", m =>
            {
                var index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value.TrimEnd('$')) - 1 : i++;
                return index < args.Length ? args[index]?.ToString() : m.Value;
            });
            return result.Replace("%%", "%");
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    /// <summary>The app's assets: embedded resources named Assets/FILE.</summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
            => DeviceRuntime.OpenAppResource("Assets/" + fileName) ?? throw new Java.IO.FileNotFoundException(fileName);

        public string[] List(string path)
            => DeviceRuntime.AppAssembly?.GetManifestResourceNames().Where(n => n.StartsWith("Assets/" + (path == "" ? "" : path + "/"), StringComparison.Ordinal))
                .Select(n => n.Substring(7 + (path == "" ? 0 : path.Length + 1))).ToArray() ?? new string[0];
    }
}
