// Stand-in for the Android device (the host's part): starts the app from its manifest and carries out the commands
// screen, tap ID, type ID TEXT, row LISTID N, drag LISTID FROM TO, scroll ID X, pull ID, touch ID X Y, open ACTIVITY [KEY=VALUE ...],
// back, page ..., scan TEXT, voip STEP, location LAT LNG|off, wait MS, quit on the UI thread of the Mono.Android stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;

namespace Android.Host
{
    /// <summary>The device. Its state is the process's (static): run one device at a time; Start resets it.</summary>
    public sealed class Device
    {
        /// <summary>
        /// Manifest attributes such as name, versionName and versionCode are read in this
        /// namespace; the package attribute is read without it.
        /// </summary>
        private const string AndroidNs = DeviceRuntime.AndroidNs;
        /// <summary>
        /// The app's assembly: it is searched for the application and activity types.
        /// </summary>
        private readonly Assembly app;
        /// <summary>
        /// Makes Start run only once per Device; Execute calls Start before every command and
        /// relies on that.
        /// </summary>
        private bool started;

        /// <summary>
        /// Assembly.Load throws when no assembly of that name can be found.
        /// </summary>
        public Device() : this(Assembly.Load("NewLoyalty.Droid")) { }
        public Device(Assembly app) { this.app = app; }

        /// <summary>
        /// The caller waits on a pool thread while the app runs: with only a thread per core kept, the handling of an
        /// answer would wait for the pool to add a thread, after the app has looked idle.
        /// </summary>
        static Device() => ThreadPool.SetMinThreads(Math.Max(8, Environment.ProcessorCount * 4), 8);

        /// <summary>How long a command may keep the UI thread busy before the next one is read.</summary>
        public int IdleTimeoutMillis { get; set; } = 10000;

        /// <summary>The exception that ended the app, if any.</summary>
        public Exception Crash => DeviceRuntime.Crash;

        /// <summary>Reads commands line by line, echoing each as "> LINE" before its output; 1 when the app crashed.</summary>
        public int Run(TextReader input, TextWriter output)
        {
            // Added on each Run: an exception unhandled on any thread is recorded as the crash and
            // its report is written at once, since the process may not come back to the loop
            // below.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                DeviceRuntime.ReportCrash((Exception)e.ExceptionObject);
                output.Write(CrashReport());
                output.Flush();
            };
            // The launch comes first: Start's output is either an error or what WaitIdle returned
            // after the launcher activity started.
            output.Write(Start());
            output.Flush();
            string line;
            // Reading stops at a crash, at an ANR or at the end of the input, whichever comes
            // first.
            while (Crash == null && !NotResponding && (line = input.ReadLine()) != null)
            {
                // Blank lines are neither echoed nor run. This also keeps Execute from getting a
                // line with no words in it.
                if (line.Trim() == "")
                    continue;
                output.WriteLine("> " + line);
                // "quit" is echoed and then ends the run; the exit code is 0 unless a crash has
                // been recorded.
                if (line.Trim() == "quit")
                    break;
                output.Write(Execute(line));
                output.Flush();
            }
            // An ANR is only reported when there was no crash, and it gives exit code 1 like a
            // crash.
            if (NotResponding && Crash == null)
            {
                output.WriteLine("ANR in " + DeviceRuntime.PackageName + ": the UI thread did not respond for " + IdleTimeoutMillis + " ms");
                return 1;
            }
            if (Crash == null)
                return 0;
            output.Write(CrashReport());
            output.Flush();
            return 1;
        }

        /// <summary>Creates the application from the manifest, calls OnCreate and starts the launcher activity.</summary>
        public string Start()
        {
            // A second call does nothing and returns "", so the output of a launch is only
            // produced once.
            if (started)
                return "";
            started = true;
            // The device state is static: it is cleared before this app is registered, so nothing
            // from an earlier device is left.
            DeviceRuntime.Reset();
            DeviceRuntime.RegisterApp(app);
            var manifest = DeviceRuntime.LoadXml("AndroidManifest.xml");
            var root = manifest?.DocumentElement;
            // XmlElement.GetAttribute gives "" for a missing attribute, and the null-conditional
            // gives null without a manifest; both fall back to the lower-cased assembly name, e.g.
            // "NewLoyalty.Droid" becomes "newloyalty.droid".
            DeviceRuntime.PackageName = root?.GetAttribute("package") is string p && p != "" ? p : app.GetName().Name.ToLowerInvariant();
            DeviceRuntime.VersionName = root?.GetAttribute("versionName", AndroidNs) is string v && v != "" ? v : "1.0";
            // A missing or non-numeric versionCode fails TryParse and gives 1.
            DeviceRuntime.VersionCode = int.TryParse(root?.GetAttribute("versionCode", AndroidNs), out var code) ? code : 1;
            var application = manifest?.GetElementsByTagName("application").OfType<XmlElement>().FirstOrDefault();
            // The application class is taken from the manifest's android:name, else from the first
            // type marked [Application], else the base Application.
            var appType = FindType(application?.GetAttribute("name", AndroidNs))
                ?? app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null) ?? typeof(Application);
            // The launcher is the first manifest activity with a LAUNCHER category anywhere below
            // it; without one, the first type whose [Activity] has MainLauncher = true is used.
            var launcher = FindType(manifest?.GetElementsByTagName("activity").OfType<XmlElement>()
                    .FirstOrDefault(a => a.GetElementsByTagName("category").OfType<XmlElement>().Any(c => c.GetAttribute("name", AndroidNs) == Intent.CategoryLauncher))
                    ?.GetAttribute("name", AndroidNs))
                ?? app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            // The method returns before any application object is created, but started stays true,
            // so later commands run with no activity.
            if (launcher == null)
                return "error: the app has no MAIN/LAUNCHER activity\n";
            // The creation runs on the UI thread with the idle timeout; if it takes too long, the
            // device is marked as not responding.
            Invoke(() =>
            {
                // The (IntPtr, JniHandleOwnership) constructor is preferred when the class
                // declares one. Otherwise Activator needs a parameterless constructor and throws
                // without one.
                var ctor = appType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
                var instance = (Application)(ctor != null ? ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }) : Activator.CreateInstance(appType));
                // Set before OnCreate, so code run by OnCreate can already reach the application.
                DeviceRuntime.Application = instance;
                instance.OnCreate();
                // The same action, category and flag as the system launcher gives, so the activity
                // sees an ordinary launch.
                var intent = new Intent(instance, launcher).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).AddFlags(ActivityFlags.NewTask);
                instance.StartActivity(intent);
            });
            // The output of the launch is whatever WaitIdle reports once the app has settled.
            return WaitIdle();
        }

        private Type FindType(string name)
        {
            // An empty or missing name gives null, so the callers fall back to the attribute
            // search.
            if (string.IsNullOrEmpty(name))
                return null;
            // A relative name gets the package in front: ".MainActivity" in package "com.app"
            // becomes "com.app.MainActivity". The type's full name is then compared without regard
            // to case.
            if (name.StartsWith("."))
                name = DeviceRuntime.PackageName + name;
            return app.GetTypes().FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Carries out one command line and returns its output.</summary>
        public string Execute(string line)
        {
            // On the first command this starts the app and discards Start's output; on later
            // commands it does nothing.
            Start();
            // At most three words: the command, its first argument and the rest, which may contain
            // spaces. For example, "type email a b" gives ["type", "email", "a b"].
            var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var result = "";
            // Once an ANR has been recorded, no more commands reach the UI thread.
            if (NotResponding)
                return "error: the app is not responding\n";
            switch (parts[0])
            {
                case "screen":
                    Invoke(() => result = Screen());
                    return result;
                case "wait":
                    // The sleep happens on the caller's thread, so the app keeps running
                    // meanwhile; the command then waits for the app to be idle as usual.
                    if (parts.Length < 2 || !int.TryParse(parts[1], out var millis))
                        return "error: wait MS\n";
                    Thread.Sleep(millis);
                    return WaitIdle();
                // The target is everything after "tap", spaces included, so it may be a dialog
                // button's text as well as an id. A case whose when-condition fails falls to
                // default and prints the usage.
                case "tap" when parts.Length >= 2:
                    Invoke(() => result = Tap(line.Trim().Substring(4).Trim()));
                    break;
                case "type" when parts.Length >= 2:
                    Invoke(() => result = Type(parts[1], parts.Length > 2 ? parts[2] : ""));
                    break;
                // TryParse in the guard fills n before the case body runs.
                case "row" when parts.Length == 3 && int.TryParse(parts[2], out var n):
                    Invoke(() => result = Row(parts[1], n));
                    break;
                // The third part "FROM TO" is split again, e.g. "drag list 0 3" gives from 0 and
                // to 3; any other word count falls to default.
                case "drag" when parts.Length == 3 && parts[2].Split(' ') is var ends && ends.Length == 2
                        && int.TryParse(ends[0], out var from) && int.TryParse(ends[1], out var to):
                    Invoke(() => result = Drag(parts[1], from, to));
                    break;
                case "scroll" when parts.Length == 3 && int.TryParse(parts[2], out var scrollX):
                    Invoke(() => result = Scroll(parts[1], scrollX));
                    break;
                case "pull" when parts.Length == 2:
                    Invoke(() => result = Pull(parts[1]));
                    break;
                case "touch" when parts.Length == 3 && parts[2].Split(' ') is var point && point.Length == 2
                        && int.TryParse(point[0], out var x) && int.TryParse(point[1], out var y):
                    Invoke(() => result = Touch(parts[1], x, y));
                    break;
                case "open" when parts.Length >= 2:
                    Invoke(() => result = Open(parts[1], parts.Length > 2 ? parts[2] : ""));
                    break;
                // Only "ok" or "fail" are accepted; any other word falls to the usage message.
                case "biometric" when parts.Length == 2 && (parts[1] == "ok" || parts[1] == "fail"):
                    Invoke(() => result = Biometric(parts[1] == "ok"));
                    break;
                case "scan" when parts.Length >= 2:
                    // The code the camera of the scanner on the screen reads.
                    Invoke(() =>
                    {
                        // Only a scanner dialog on top of the others can read the code; the text
                        // after "scan" is handed to it trimmed.
                        if (TopDialog is ZXing.Mobile.MobileBarcodeScanner.ScannerDialog scanner)
                            scanner.Read(line.Trim().Substring(4).Trim());
                        else
                            result = "error: no camera scanner on the screen\n";
                    });
                    break;
                case "back":
                    Invoke(() => result = Back());
                    break;
                case "page" when parts.Length >= 2:
                    // What the page of the current screen sends to the app (Android.Webkit.WebView.Deliver), off the UI
                    // thread; a page still hidden by the app runs its script all the same.
                    Android.Webkit.WebView web = null;
                    // The view is looked up on the UI thread, but the message is delivered after
                    // that call returns. The top dialog's content is searched before the activity.
                    Invoke(() => web = All(TopDialog?.ContentView ?? Root(Current)).OfType<Android.Webkit.WebView>().FirstOrDefault());
                    // Both calls get the text after "page" as it stands, and their outputs are
                    // joined in this order.
                    result = web == null ? "error: no web view on the screen\n" : PaymentGateway.Return(web, line.Trim().Substring(4)) + Android.Webkit.WebView.Deliver(web, line.Trim().Substring(4));
                    break;
                case "voip" when parts.Length == 2:
                    // The call page: the shown web view of the activity that has a page loaded.
                    Android.Webkit.WebView page = null;
                    // Only a shown web view that has a URL counts as the call page; a hidden or
                    // empty one is skipped.
                    Invoke(() => page = All(Root(Current)).OfType<Android.Webkit.WebView>().FirstOrDefault(w => w.Url != null && w.IsShown));
                    // A null from Lines means the step word was not recognised, which is the
                    // second error below.
                    var lines = page == null ? null : VoiceCall.Lines(parts[1], page.Url);
                    if (lines == null)
                        return page == null ? "error: no page on the screen\n" : "error: voip call|connect|end\n";
                    // Each line goes to the page's console on the UI thread, in order.
                    Invoke(() => Array.ForEach(lines, page.PageConsole));
                    break;
                case "location" when parts.Length == 2 && parts[1] == "off":
                    // Location changes only set the static position: no UI work is done and no
                    // idle wait follows.
                    Android.Locations.LocationManager.Position = null;
                    return "";
                // Invariant culture, so "52.5" parses the same whatever the machine's locale is.
                case "location" when parts.Length == 3 && double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lat)
                        && double.TryParse(parts[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lng):
                    Android.Locations.LocationManager.Position = (lat, lng);
                    return "";
                default:
                    return "error: unknown command (screen, tap ID, type ID TEXT, row LISTID N, drag LISTID FROM TO, scroll ID X, pull ID, touch ID X Y, open ACTIVITY [KEY=VALUE ...], back, page url URL, page js NAME.METHOD ARGS, scan TEXT, voip call|connect|end, location LAT LNG|off, wait MS, quit)\n";
            }
            // Commands that break out of the switch get the idle wait's output after their own.
            return result + WaitIdle();
        }

        /// <summary>Set when the UI thread stopped responding (an ANR): the device then takes no more commands.</summary>
        public bool NotResponding { get; private set; }

        /// <summary>
        /// Once not responding, later actions are skipped and the callers' results stay "". A false
        /// result from DeviceRuntime.Invoke marks the device as not responding.
        /// </summary>
        private void Invoke(Action action)
        {
            if (!NotResponding && !DeviceRuntime.Invoke(action, IdleTimeoutMillis))
                NotResponding = true;
        }

        /// <summary>
        /// Waits until the UI thread is idle and no request the app sent through its HTTP handler (the
        /// ModernHttpClient stand-in) is waiting for its answer, whose handling may post more UI work:
        /// none was pending through the UI thread's last quiet spell, so the code after an answer has run.
        /// </summary>
        private string WaitIdle()
        {
            // Found by reflection, so nothing here refers to that assembly. Without the type or
            // property, the pending count reads as 0 and only the UI thread is waited for.
            var pending = System.Type.GetType("ModernHttpClient.NativeMessageHandler, ModernHttpClient")?.GetProperty("Pending");
            bool Answered() => (int)(pending?.GetValue(null) ?? 0) == 0;
            // One time budget is shared by every pass of the loop, not given anew to each pass.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < IdleTimeoutMillis && Crash == null)
            {
                // The count is sampled before and after the UI thread goes quiet. Only when both
                // samples are 0 can no answer have arrived during the wait and posted more UI work
                // unseen.
                var answered = Answered();
                // The remaining budget is passed on; false means the UI thread stayed busy until
                // it ran out.
                if (!DeviceRuntime.WaitIdle(IdleTimeoutMillis - (int)clock.ElapsedMilliseconds))
                    break;
                if (answered && Answered())
                    return "";
                // A request was still open, so the loop pauses briefly before checking again.
                Thread.Sleep(20);
            }
            // After a crash no busy note is printed, because Run prints the crash report instead.
            return Crash != null ? "" : "(the app is still busy)\n";
        }

        public string CrashReport()
        {
            var e = Crash;
            if (e == null)
                return "";
            var text = new StringBuilder("FATAL EXCEPTION: main\nProcess: " + DeviceRuntime.PackageName + "\n");
            // At most three levels: the exception, then its InnerException, or an
            // InflateException's Inner when it has no InnerException.
            for (var level = 0; e != null && level < 3; level++, e = e.InnerException ?? (e as InflateException)?.Inner)
            {
                text.Append(level == 0 ? "" : "Caused by: ").Append(e.GetType().FullName + ": " + e.Message + "\n");
                // At most six non-blank frames for each level; an exception with no stack trace
                // shows just its line.
                foreach (var frame in (e.StackTrace ?? "").Split('\n').Where(f => f.Trim() != "").Take(6))
                    text.Append("\t" + frame.Trim() + "\n");
            }
            return text.ToString();
        }

        #region commands

        private static Activity Current => DeviceRuntime.CurrentActivity;
        /// <summary>
        /// The last dialog in the list is treated as the one on top.
        /// </summary>
        private static Dialog TopDialog => DeviceRuntime.Dialogs.LastOrDefault();

        /// <summary>
        /// No activity gives a null root, and All yields nothing for it.
        /// </summary>
        private static View Root(Activity activity) => activity?.Window.DecorView;

        /// <summary>The first shown view with that id name (in the top dialog, else the activity); "ID@N" the N-th
        /// (from 0), e.g. a field of list row N; "PARENT/ID" looks inside the first shown PARENT (where a screen
        /// repeats an id, e.g. eBoxView/cardView).</summary>
        private static View Find(string idName, out string error)
        {
            error = null;
            var slash = idName.IndexOf('/');
            // The part before the first slash is found by the same rules, so "eBoxView@1/cardView"
            // looks for cardView inside the second shown eBoxView.
            var scope = slash > 0 ? Find(idName.Substring(0, slash), out error) : null;
            // The parent's own error is passed on.
            if (slash > 0 && scope == null)
                return null;
            // With no slash, slash is -1 and the whole name is kept.
            idName = idName.Substring(slash + 1);
            var at = idName.LastIndexOf('@');
            var nth = 0;
            // "field@2" gives the name "field" and index 2. A suffix that is not a number leaves
            // the name whole, and TryParse's failure leaves nth at 0.
            if (at > 0 && int.TryParse(idName.Substring(at + 1), out nth))
                idName = idName.Substring(0, at);
            // An id of 0 means the app defines no id by that name.
            var id = DeviceRuntime.FindResourceId("id", idName);
            if (id == 0)
            {
                error = "error: the app has no id '" + idName + "'\n";
                return null;
            }
            // Without a parent, the top dialog's content hides the whole activity, as on a real
            // screen.
            var root = scope ?? (TopDialog != null ? TopDialog.ContentView : Root(Current));
            var views = All(root).Where(v => v.Id == id).ToList();
            // The index counts only shown views, so "@1" is the second one visible.
            var view = views.Where(v => v.IsShown).ElementAtOrDefault(nth);
            // Three cases are told apart: the view exists here but is not shown (or fewer are
            // shown than the index needs), it exists only under the dialog, or it is absent.
            if (view == null)
                error = views.Count > 0 ? "error: '" + idName + "' is not visible\n"
                    : TopDialog != null && All(Root(Current)).Any(v => v.Id == id) ? "error: '" + idName + "' is behind the dialog\n"
                    : "error: no view '" + idName + "' on the screen\n";
            return view;
        }

        /// <summary>
        /// Depth-first and in order, with the view itself first; the result is lazy, so it reads
        /// the hierarchy at the time it is enumerated.
        /// </summary>
        private static IEnumerable<View> All(View view)
        {
            if (view == null)
                yield break;
            yield return view;
            if (view is ViewGroup group)
                for (var i = 0; i < group.ChildCount; i++)
                    foreach (var child in All(group.GetChildAt(i)))
                        yield return child;
        }

        private string Tap(string target)
        {
            var dialog = TopDialog;
            // A dialog gets the first try; when it takes the target as one of its buttons, nothing
            // else is tried.
            if (dialog != null && dialog.TapButton(target))
                return "";
            var menu = Current?.OptionsMenu;
            var menuId = DeviceRuntime.FindResourceId("id", target);
            // Menu items are only considered with no dialog open; a hidden item falls through to
            // the view search.
            var item = dialog == null && menuId != 0 ? menu?.FindItem(menuId) : null;
            if (item != null && item.IsVisible)
            {
                if (!item.IsEnabled)
                    return "error: menu item '" + target + "' is disabled\n";
                Current.SelectMenuItem(item);
                return "";
            }
            var view = Find(target, out var error);
            if (view == null)
                return error;
            if (!view.Enabled)
                return "error: '" + target + "' is disabled\n";
            // An edit field is given focus first, as a real tap gives it.
            if (view is EditText)
                view.RequestFocus();
            view.PerformClick();
            return "";
        }

        private string Type(string idName, string text)
        {
            var view = Find(idName, out var error);
            if (view == null)
                return error;
            // A text field's layout types into its field, as a tap on it does.
            if (view is Google.Android.Material.TextField.TextInputLayout field && field.EditText != null)
                view = field.EditText;
            // The error names the class of the view that was found, to show what the id points at.
            if (!(view is EditText edit))
                return "error: '" + idName + "' is a " + view.GetType().Name + ", not an edit field\n";
            if (!edit.Enabled)
                return "error: '" + idName + "' is disabled\n";
            edit.RequestFocus();
            edit.Text = text;
            // The cursor is put after the typed text.
            edit.SetSelection(edit.Text.Length);
            return "";
        }

        private string Row(string idName, int n)
        {
            var view = Find(idName, out var error);
            if (view == null)
                return error;
            // Rows gives null for a view that is not a list.
            var count = Rows(view)?.Count;
            if (count == null)
                return "error: '" + idName + "' is not a list\n";
            // Rows are numbered from 0: with 3 rows, 3 is out of range and the error reports "has
            // 3 rows".
            if (n < 0 || n >= count)
                return "error: '" + idName + "' has " + count + " rows\n";
            switch (view)
            {
                case AutoCompleteTextView complete:
                    complete.TapRow(n);
                    return "";
                case AdapterView list:
                    list.TapRow(n);
                    return "";
                case ViewPager pager:
                    pager.SetCurrentItem(n, false);
                    // The page is switched without animation. A page with nothing clickable is not
                    // an error.
                    return Click(pager.PageView(n), idName, n, false);
                default:
                    // Rows only returns non-null for these four kinds, so the default case can
                    // only be a RecyclerView. Its child n is tapped, and a row with nothing to tap
                    // is an error.
                    return Click(((RecyclerView)view).GetChildAt(n), idName, n, true);
            }
        }

        /// <summary>
        /// Starts an activity of the app with string extras, as the system does when the user taps a notification
        /// or a link addressed to it: an instance already on top receives the intent as a new one.
        /// </summary>
        private string Open(string name, string extras)
        {
            // The first activity type whose simple name, full name or namespace-qualified suffix
            // matches is used.
            var type = app.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && (t.Name == name || t.FullName == name || t.FullName.EndsWith("." + name)));
            if (type == null)
                return "error: the app has no activity '" + name + "'\n";
            // With no current activity, the application starts the activity.
            var from = (Context)Current ?? DeviceRuntime.Application;
            var intent = new Intent(from, type).AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop | ActivityFlags.NewTask);
            foreach (var pair in extras.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // Extras are split at the first '=' only, so "q=a=b" gives "a=b", and a bare
                // "mode" gives "mode" = "".
                var kv = pair.Split('=', 2);
                intent.PutExtra(kv[0], kv.Length > 1 ? kv[1] : "");
            }
            from.StartActivity(intent);
            return "";
        }

        /// <summary>Scrolls a horizontal scroll view to X pixels, where a finger dragging it leaves it.</summary>
        private string Scroll(string idName, int x)
        {
            // The error is null when a view was found but is of the wrong kind, hence the fallback
            // message.
            if (!(Find(idName, out var error) is HorizontalScrollView view))
                return error ?? "error: '" + idName + "' is not a horizontal scroll view\n";
            // Only the horizontal position changes; the vertical scroll is kept.
            view.ScrollTo(x, view.ScrollY);
            return "";
        }

        /// <summary>Pulls a pull-to-refresh layout down, as a finger does to reload what it holds.</summary>
        private string Pull(string idName)
        {
            // As in Scroll, a view of the wrong kind has no error of its own and gets this
            // message.
            if (!(Find(idName, out var error) is AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout layout))
                return error ?? "error: '" + idName + "' is not a pull-to-refresh layout\n";
            layout.Pull();
            return "";
        }

        /// <summary>A finger down, then up, at X,Y pixels of a view, laid out as wide as the screen.</summary>
        private string Touch(string idName, int x, int y)
        {
            var view = Find(idName, out var error);
            if (view == null)
                return error;
            // The view is measured at exactly the screen width with unbounded height before the
            // events, so the coordinates refer to that layout.
            view.Measure(View.MeasureSpec.MakeMeasureSpec(view.Resources.DisplayMetrics.WidthPixels, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            // The down and up events have times of 0, no meta state, and the same point, so they
            // make a tap rather than a move.
            view.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0));
            view.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, y, 0));
            return "";
        }

        /// <summary>Drags row FROM of a list to position TO, as a finger does on a list the app made reorderable.</summary>
        private string Drag(string idName, int from, int to)
        {
            if (!(Find(idName, out var error) is RecyclerView list))
                return error ?? "error: '" + idName + "' is not a list\n";
            // A list without a touch helper has no drag-to-reorder.
            if (list.TouchHelper == null)
                return "error: the rows of '" + idName + "' cannot be dragged\n";
            // Drag returns false when either position has no row.
            return list.TouchHelper.Drag(from, to) ? "" : "error: '" + idName + "' has no rows " + from + " and " + to + "\n";
        }

        /// <summary>Clicks the row, or the first shown, enabled view in it that has a click handler.</summary>
        private static string Click(View row, string idName, int n, bool required)
        {
            // The row itself comes first in All, so a clickable row is clicked in preference to
            // its children.
            var target = All(row).FirstOrDefault(v => v.HasClickHandler && v.IsShown && v.Enabled);
            if (target != null)
                target.PerformClick();
            // A missing target is only an error when required, i.e. for list rows and not for
            // pager pages.
            return target == null && required ? "error: row " + n + " of '" + idName + "' has nothing to tap\n" : "";
        }

        /// <summary>A recognised (ok) or unknown (fail) finger on the sensor while the biometric prompt is shown.</summary>
        private static string Biometric(bool recognised)
        {
            // The prompt must be the top dialog.
            if (!(TopDialog is AndroidX.Biometric.BiometricPrompt.PromptDialog prompt))
                return "error: no biometric prompt on the screen\n";
            prompt.Touch(recognised);
            return "";
        }

        private string Back()
        {
            var dialog = TopDialog;
            if (dialog != null)
            {
                // A dialog that cannot be cancelled stays open, and this is not reported as an
                // error.
                if (dialog.Cancelable)
                    dialog.Cancel();
                return "";
            }
            if (Current == null)
                return "error: no activity\n";
            // Without a dialog, back goes to the current activity, which may finish it.
            Current.OnBackPressed();
            return "";
        }

        #endregion

        #region screen

        /// <summary>The rows of a list view (its texts per row), or null when the view is not a list.</summary>
        private static List<string> Rows(View view)
        {
            switch (view)
            {
                case RecyclerView recycler:
                    // Only the children the list holds at the time count as rows.
                    return Enumerable.Range(0, recycler.ChildCount).Select(i => Texts(recycler.GetChildAt(i))).ToList();
                case AdapterView list:
                    return Enumerable.Range(0, list.ChildCount).Select(i => Texts(list.GetChildAt(i))).ToList();
                case AutoCompleteTextView complete:
                    var adapter = complete.Adapter;
                    // Rows exist only while the suggestion popup shows. They are built from the
                    // adapter with no recycled view and no parent. A closed popup gives an empty
                    // list, not null, so the field still counts as a list.
                    return complete.PopupShowing && adapter != null
                        ? Enumerable.Range(0, adapter.Count).Select(i => Texts(adapter.GetView(i, null, null))).ToList() : new List<string>();
                case ViewPager pager:
                    // Every page of a pager is a row, not just the current one.
                    return Enumerable.Range(0, pager.Items.Count).Select(i => Texts(pager.PageView(i))).ToList();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The row itself counts even when not shown. Check boxes get "[x] " or "[ ] " before their
        /// text, and blank texts are dropped. For example, a "Coffee" title and a checked "Fav" box
        /// give "Coffee" | "[x] Fav", each quoted.
        /// </summary>
        private static string Texts(View row)
            => string.Join(" | ", All(row).Where(v => v.IsShown || v == row).Select(v => v is CompoundButton c ? (c.Checked ? "[x] " : "[ ] ") + c.Text : (v as TextView)?.Text)
                .Where(t => !string.IsNullOrWhiteSpace(t)).Select(Quote));

        /// <summary>
        /// Splitting with no separators splits on any whitespace, so runs of spaces and line breaks
        /// become single spaces and the ends are trimmed. For example, "  a\n b " becomes "a b" in
        /// quotes, and null becomes "".
        /// </summary>
        private static string Quote(string text) => "\"" + string.Join(" ", (text ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries)) + "\"";

        private string Screen()
        {
            var text = new StringBuilder();
            var activity = Current;
            text.Append("activity: " + (activity?.GetType().Name ?? "(none)") + "\n");
            if (activity != null)
                Describe(Root(activity), 1, text);
            // Visible menu items are listed with their id names and titles; disabled ones are
            // marked.
            foreach (var item in Enumerable.Range(0, activity?.OptionsMenu?.Size() ?? 0).Select(i => activity.OptionsMenu.GetItem(i)).Where(i => i.IsVisible))
                text.Append("menu: " + DeviceRuntime.ResourceName(item.ItemId) + " " + Quote(item.ToString()) + (item.IsEnabled ? "" : " disabled") + "\n");
            // All open dialogs are listed, bottom to top, each followed by its content.
            foreach (var dialog in DeviceRuntime.Dialogs)
            {
                text.Append("dialog:" + (dialog.ScreenTitle != null ? " " + Quote(dialog.ScreenTitle) : "") + (dialog.ScreenMessage != null ? " " + Quote(dialog.ScreenMessage) : "")
                    + string.Concat(dialog.ScreenButtons.Select(b => " [" + b + "]")) + "\n");
                Describe(dialog.ContentView, 1, text);
            }
            var now = DateTime.UtcNow;
            // An event is printed on the first screen after it happens, even if it has already
            // expired, and again on later screens until its Until time passes.
            foreach (var e in DeviceRuntime.Events.Where(e => !e.Shown || e.Until > now))
            {
                text.Append(e.Kind + ": " + Quote(e.Text) + "\n");
                e.Shown = true;
            }
            // Events that were never shown are kept, even when expired, so that they are printed
            // once.
            DeviceRuntime.Events.RemoveAll(e => e.Shown && e.Until <= now);
            return text.ToString();
        }

        private static void Describe(View view, int depth, StringBuilder text)
        {
            // Views that are invisible or gone are skipped with their whole subtree.
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            var rows = Rows(view);
            var line = Line(view, rows);
            // A view with no line of its own does not indent its children.
            if (line != null)
            {
                text.Append(new string(' ', depth * 2) + line + "\n");
                depth++;
            }
            // A list prints its rows in place of its children.
            if (rows != null && !(view is ViewPager))
            {
                for (var i = 0; i < rows.Count; i++)
                    text.Append(new string(' ', depth * 2) + "row " + i + ": " + rows[i] + "\n");
                return;
            }
            if (view is ViewPager pager)
            {
                // Only the current page of a pager is described in full.
                Describe(pager.PageView(pager.CurrentItem), depth, text);
                return;
            }
            if (view is ViewGroup group)
                for (var i = 0; i < group.ChildCount; i++)
                    Describe(group.GetChildAt(i), depth, text);
        }

        /// <summary>"id: Type "text" state", or null for a view with neither id nor anything to show.</summary>
        private static string Line(View view, List<string> rows)
        {
            // -1 means no id. Android's content frame gets no name either.
            var id = view.Id == -1 || view.Id == Android.Resource.Id.Content ? null : DeviceRuntime.ResourceName(view.Id);
            var parts = new List<string>();
            switch (view)
            {
                case TextView tv:
                    // An empty edit field still prints "" so that the field appears; its hint is
                    // only shown while it is empty.
                    if (tv.Text != "" || tv is EditText) parts.Add(Quote(tv.Text));
                    if (tv.Text == "" && !string.IsNullOrEmpty(tv.Hint)) parts.Add("hint=" + Quote(tv.Hint));
                    if (!string.IsNullOrEmpty(tv.Error)) parts.Add("error=" + Quote(tv.Error));
                    if (tv is CompoundButton cb) parts.Add(cb.Checked ? "checked" : "unchecked");
                    break;
                case Google.Android.Material.TextField.TextInputLayout til:
                    if (!string.IsNullOrEmpty(til.Hint)) parts.Add("hint=" + Quote(til.Hint));
                    if (!string.IsNullOrEmpty(til.Error)) parts.Add("error=" + Quote(til.Error));
                    break;
                // When the title is empty, the guard fails and the view adds nothing here.
                case Google.Android.Material.AppBar.CollapsingToolbarLayout ctl when !string.IsNullOrEmpty(ctl.Title):
                    parts.Add(Quote(ctl.Title));
                    break;
                case AndroidX.AppCompat.Widget.Toolbar toolbar when !string.IsNullOrEmpty(toolbar.Title):
                    parts.Add(Quote(toolbar.Title));
                    break;
                case ViewPager pager:
                    // Rows is never null for a pager, so the count is safe to read here.
                    parts.Add("page " + pager.CurrentItem + " of " + rows.Count);
                    break;
                case Spinner spinner when spinner.SelectedItemPosition >= 0:
                    parts.Add("selected=" + spinner.SelectedItemPosition);
                    break;
                case Android.Webkit.WebView web:
                    parts.Add(web.ScreenText);
                    break;
                case ProgressBar bar when !bar.Indeterminate && bar.Progress > 0:
                    parts.Add("progress=" + bar.Progress + "/" + bar.Max);
                    break;
            }
            // A closed suggestion popup gives 0 rows, which is left out for an
            // AutoCompleteTextView.
            if (rows != null && !(view is ViewPager) && (rows.Count > 0 || !(view is AutoCompleteTextView))) parts.Add(rows.Count + " rows");
            if (!view.Enabled) parts.Add("disabled");
            // A view with no id and nothing to show gets no line, but its children are still
            // described.
            if (id == null && parts.Count == 0)
                return null;
            // For example, a button with no id and the text OK gives -: Button "OK".
            return (id ?? "-") + ": " + view.GetType().Name + (parts.Count > 0 ? " " + string.Join(" ", parts) : "");
        }

        #endregion
    }
}
