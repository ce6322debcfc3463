// Stand-in for Mono.Android (Android.Runtime) plus the device runtime the stand-in runs on: the UI thread,
// the app's resources and what the screen shows (activities, dialogs, toasts, external intents).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        /// <summary>
        /// The signature and connector arguments are dropped in this stub, whereas the Mono.Android
        /// attribute keeps them and exposes them as Signature and Connector.
        /// </summary>
        public RegisterAttribute(string name, string signature, string connector) { Name = name; }
        public string Name { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
        public bool Conditional { get; set; }
    }

    public static class Extensions
    {
        /// <summary>
        /// This stub only does a managed as-cast, so it throws whenever the instance's .NET type
        /// does not implement TResult, whereas Mono.Android's JavaCast checks the underlying Java
        /// object and can return a new TResult wrapper for it.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
            => instance == null ? null : instance as TResult ?? throw new InvalidCastException("Unable to convert instance of type '" + instance.GetType().FullName + "' to type '" + typeof(TResult).FullName + "'.");
    }

    /// <summary>
    /// The device: one UI thread with its queue and SynchronizationContext, the app assembly and its
    /// resources, the data directory, and what is on the screen besides the activity (dialogs, events).
    /// </summary>
    public static class DeviceRuntime
    {
        public const string AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly Dictionary<string, string> kindClass = new Dictionary<string, string>
        {
            ["layout"] = "Layout", ["id"] = "Id", ["menu"] = "Menu", ["string"] = "String", ["color"] = "Color",
            ["dimen"] = "Dimension", ["drawable"] = "Drawable", ["anim"] = "Animation", ["style"] = "Style",
            ["array"] = "Array", ["mipmap"] = "Mipmap", ["integer"] = "Integer", ["bool"] = "Boolean", ["font"] = "Font",
        };
        private static readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>();
        private static readonly Dictionary<int, (string Kind, string Name)> names = new Dictionary<int, (string, string)>();
        private static readonly Dictionary<string, XmlElement> values = new Dictionary<string, XmlElement>();
        private static int nextSyntheticId = 0x7f200000;

        public static Assembly AppAssembly { get; private set; }
        public static string PackageName { get; set; } = "newloyalty.droid";
        public static string VersionName { get; set; } = "1.0";
        public static int VersionCode { get; set; } = 1;
        public static Android.App.Application Application { get; internal set; }

        /// <summary>The activity back stack, bottom first.</summary>
        public static List<Android.App.Activity> Activities { get; } = new List<Android.App.Activity>();
        public static Android.App.Activity CurrentActivity => Activities.LastOrDefault(a => !a.IsFinishing) ?? Activities.LastOrDefault();
        public static List<Android.App.Dialog> Dialogs { get; } = new List<Android.App.Dialog>();

        /// <summary>Toasts, intents handed to other apps and notifications, newest last.</summary>
        public static List<DeviceEvent> Events { get; } = new List<DeviceEvent>();

        public static string DataDir
        {
            get
            {
                var dir = System.Environment.GetEnvironmentVariable("NEWLOYALTY_DATA_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "device-data" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void AddEvent(string kind, string text, double seconds = 3.5)
            => Events.Add(new DeviceEvent { Kind = kind, Text = text, Until = DateTime.UtcNow.AddSeconds(seconds) });

        /// <summary>Registers the app assembly: its generated Resource class and its values resources.</summary>
        public static void RegisterApp(Assembly app)
        {
            AppAssembly = app;
            ids.Clear();
            names.Clear();
            values.Clear();
            var resource = app.GetType(app.GetName().Name + ".Resource")
                ?? app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            foreach (var pair in kindClass)
            {
                var map = new Dictionary<string, int>();
                ids[pair.Key] = map;
                var nested = resource?.GetNestedType(pair.Value);
                if (nested == null)
                    continue;
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var id = (int)field.GetValue(null);
                    map[field.Name] = id;
                    names.TryAdd(id, (pair.Key, field.Name));
                }
            }
            foreach (var name in app.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values/", StringComparison.Ordinal)))
            {
                var doc = LoadXml(name);
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                    if (node is XmlElement e && e.HasAttribute("name"))
                        values[(e.Name == "item" ? e.GetAttribute("type") : e.Name.Replace("string-array", "array")) + "/" + e.GetAttribute("name")] = e;
            }
        }

        /// <summary>The id of a resource by kind ("id", "layout", ...) and name; ids unknown to Resource get a fixed synthetic value.</summary>
        public static int ResourceId(string kind, string name)
        {
            if (!ids.TryGetValue(kind, out var map))
                ids[kind] = map = new Dictionary<string, int>();
            if (map.TryGetValue(name, out var id))
                return id;
            if (kind != "id")
                return 0;
            // Only "id" names get a number here when the generated Resource class lacks them,
            // counting up from nextSyntheticId in order of first use; other kinds missing here
            // give 0. On Android, every @+id is numbered at build time.
            id = nextSyntheticId++;
            map[name] = id;
            names[id] = (kind, name);
            return id;
        }

        /// <summary>The id of a resource the app declares, 0 when it has none of that name.</summary>
        public static int FindResourceId(string kind, string name) => ids.TryGetValue(kind, out var map) && map.TryGetValue(name, out var id) ? id : 0;

        public static string ResourceName(int id) => names.TryGetValue(id, out var n) ? n.Name : null;
        public static string ResourceKind(int id) => names.TryGetValue(id, out var n) ? n.Kind : null;

        /// <summary>Resolves "@kind/name" (or "@+id/name") to an id; 0 for other strings.</summary>
        public static int ResolveReference(string value)
        {
            if (string.IsNullOrEmpty(value) || value[0] != '@' || !value.Contains('/'))
                return 0;
            var slash = value.IndexOf('/');
            var kind = value.Substring(1, slash - 1).TrimStart('+');
            // Framework references such as "@android:id/..." give 0 in this stub, whereas Android
            // resolves them to the framework's own resource ids.
            if (kind.StartsWith("android:", StringComparison.Ordinal))
                return 0;
            return ResourceId(kind, value.Substring(slash + 1));
        }

        /// <summary>The text of a values resource (string, color, dimen ...), following @references; null when absent.</summary>
        public static string ValueOf(string kind, string name)
        {
            if (!values.TryGetValue(kind + "/" + name, out var e))
                return null;
            var text = e.InnerText.Trim();
            if (text.StartsWith("@", StringComparison.Ordinal) && text.Contains('/'))
            {
                var slash = text.IndexOf('/');
                return ValueOf(text.Substring(1, slash - 1), text.Substring(slash + 1)) ?? text;
            }
            return e.Name == "string" ? text.Replace("\\'", "'").Replace("\\n", "\n").Replace("\\\"", "\"") : text;
        }

        public static string[] ArrayOf(string name)
            => values.TryGetValue("array/" + name, out var e) ? e.ChildNodes.OfType<XmlElement>().Select(i => i.InnerText.Trim()).ToArray() : new string[0];

        /// <summary>Resolves an attribute value: "@string/x" to its text, other references and literals as written.</summary>
        public static string ResolveText(string value)
        {
            if (value != null && value.StartsWith("@string/", StringComparison.Ordinal))
                return ValueOf("string", value.Substring(8)) ?? value;
            return value;
        }

        public static Stream OpenAppResource(string logicalName) => AppAssembly?.GetManifestResourceStream(logicalName);

        public static XmlDocument LoadXml(string logicalName)
        {
            using var stream = OpenAppResource(logicalName);
            if (stream == null)
                return null;
            var doc = new XmlDocument();
            doc.Load(stream);
            return doc;
        }

        #region UI thread

        private static readonly object gate = new object();
        private static readonly List<(long Due, long Seq, Action Action)> queue = new List<(long, long, Action)>();
        private static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        private static Thread uiThread;
        private static long seq;
        private static bool running;
        private static int asyncOperations;

        /// <summary>The exception that ended the app, if any.</summary>
        public static Exception Crash { get; private set; }
        public static event Action<Exception> Crashed;

        public static bool IsUiThread => Thread.CurrentThread == uiThread;

        /// <summary>Throws, as Android does, when UI work is done off the UI thread.</summary>
        public static void CheckUiThread(string message)
        {
            // This stub throws the base AndroidRuntimeException, whereas Android reports this case
            // with CalledFromWrongThreadException, a subclass of it. The stub also makes no check
            // at all before the UI thread has started.
            if (uiThread != null && !IsUiThread)
                throw new Android.Util.AndroidRuntimeException(message);
        }
        public static long UptimeMillis => clock.ElapsedMilliseconds;

        private static void EnsureStarted()
        {
            lock (gate)
            {
                if (uiThread != null)
                    return;
                uiThread = new Thread(Loop) { Name = "main", IsBackground = true };
                uiThread.Start();
            }
        }

        private static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
            while (true)
            {
                Action action = null;
                lock (gate)
                {
                    while (action == null)
                    {
                        var now = clock.ElapsedMilliseconds;
                        var next = queue.Count == 0 ? -1 : queue.Min(i => i.Due);
                        if (Crash == null && next >= 0 && next <= now)
                        {
                            var item = queue.Where(i => i.Due <= now).OrderBy(i => i.Due).ThenBy(i => i.Seq).First();
                            queue.Remove(item);
                            action = item.Action;
                            running = true;
                        }
                        else
                            Monitor.Wait(gate, next < 0 || Crash != null ? 1000 : (int)Math.Max(1, next - now));
                    }
                }
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    ReportCrash(e);
                }
                lock (gate)
                    running = false;
            }
        }

        /// <summary>Forgets the running app (activities, dialogs, events, queued work, a crash) so that another can start.</summary>
        public static void Reset()
        {
            lock (gate)
            {
                queue.Clear();
                Crash = null;
                asyncOperations = 0;
                Monitor.PulseAll(gate);
            }
            Activities.Clear();
            Dialogs.Clear();
            Events.Clear();
            Application = null;
            Resetting?.Invoke();
        }

        internal static event Action Resetting;

        internal static void ReportCrash(Exception e)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null)
                e = tie.InnerException;
            lock (gate)
            {
                if (Crash != null)
                    return;
                Crash = e;
                Monitor.PulseAll(gate);
            }
            Crashed?.Invoke(e);
        }

        /// <summary>Queues an action on the UI thread, after delayMillis.</summary>
        public static void Post(Action action, long delayMillis = 0)
        {
            EnsureStarted();
            lock (gate)
            {
                queue.Add((clock.ElapsedMilliseconds + Math.Max(0, delayMillis), seq++, action));
                Monitor.PulseAll(gate);
            }
        }

        public static void RemoveCallbacks(Action action)
        {
            lock (gate)
                queue.RemoveAll(i => i.Action == action);
        }

        /// <summary>
        /// Runs an action on the UI thread and waits for it (an exception in it is a crash); false when the UI
        /// thread did not finish it within the timeout (the app is not responding).
        /// </summary>
        public static bool Invoke(Action action, int timeoutMillis = Timeout.Infinite)
        {
            if (IsUiThread)
            {
                action();
                return true;
            }
            var done = new ManualResetEventSlim();
            Post(() =>
            {
                try { action(); }
                finally { done.Set(); }
            });
            var end = clock.ElapsedMilliseconds + (timeoutMillis < 0 ? long.MaxValue / 2 : timeoutMillis);
            while (!done.Wait(50))
                if (Crash != null || clock.ElapsedMilliseconds > end)
                    return Crash != null;
            return true;
        }

        /// <summary>
        /// Waits until the UI queue has nothing due and no async void handler is in flight (for 50 ms in
        /// a row), or until timeout. Actions posted for later do not count.
        /// </summary>
        public static bool WaitIdle(int timeoutMillis)
        {
            EnsureStarted();
            var end = clock.ElapsedMilliseconds + timeoutMillis;
            var quietSince = -1L;
            while (clock.ElapsedMilliseconds < end && Crash == null)
            {
                bool busy;
                lock (gate)
                    busy = running || asyncOperations > 0 || queue.Any(i => i.Due <= clock.ElapsedMilliseconds);
                if (busy)
                    quietSince = -1;
                else if (quietSince < 0)
                    quietSince = clock.ElapsedMilliseconds;
                else if (clock.ElapsedMilliseconds - quietSince >= 50)
                    return true;
                Thread.Sleep(5);
            }
            return Crash == null ? false : true;
        }

        private sealed class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => DeviceRuntime.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
            public override void OperationStarted() => Interlocked.Increment(ref asyncOperations);
            public override void OperationCompleted() => Interlocked.Decrement(ref asyncOperations);
        }

        #endregion
    }

    public sealed class DeviceEvent
    {
        public string Kind { get; set; }
        public string Text { get; set; }
        public DateTime Until { get; set; }
        public bool Shown { get; set; }
    }
}
