// Stand-in for Mono.Android (Android.App), written from this app's calls. The activity stack is kept by the device.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public bool AllowBackup { get; set; }
        public bool Debuggable { get; set; }
        public bool LargeHeap { get; set; }
        public bool UsesCleartextTraffic { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
        public bool Enabled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string Label { get; set; }
        public int Priority { get; set; }
    }

    public class Application : ContextWrapper
    {
        private readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() { }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The running application (the app's [Application] class).</summary>
        public static Context Context => DeviceRuntime.Application;
        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public virtual void OnLowMemory() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Remove(callback);
        internal void Dispatch(Action<IActivityLifecycleCallbacks> call) { foreach (var c in callbacks.ToList()) call(c); }
    }

    public interface IActivityLifecycleCallbacks : IJavaObject
    {
        void OnActivityCreated(Activity activity, Bundle savedInstanceState);
        void OnActivityDestroyed(Activity activity);
        void OnActivityPaused(Activity activity);
        void OnActivityResumed(Activity activity);
        void OnActivitySaveInstanceState(Activity activity, Bundle outState);
        void OnActivityStarted(Activity activity);
        void OnActivityStopped(Activity activity);
    }

    public abstract class Service : ContextWrapper
    {
        protected Service() { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public virtual void OnTaskRemoved(Intent rootIntent) { }
        /// <summary>
        /// Does nothing in this stub, so the service keeps running; Android stops the service.
        /// </summary>
        public void StopSelf() { }
    }

    /// <summary>
    /// An activity on the device's stack. The device drives its lifecycle (see ActivityStack); the base
    /// lifecycle methods tell the application's IActivityLifecycleCallbacks.
    /// </summary>
    public class Activity : ContextWrapper
    {
        internal enum Stage { None, Created, Started, Resumed, Destroyed }
        internal Stage State;
        internal object ResultTo;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal readonly List<Action> Pending = new List<Action>();
        private FrameLayout decor;
        private Window window;

        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Intent Intent { get; set; }
        public Application Application => DeviceRuntime.Application;
        public override Context ApplicationContext => DeviceRuntime.Application;
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed => State == Stage.Destroyed;
        public string Title { get; set; }
        /// <summary>
        /// Only stored here; on Android, setting it changes the screen orientation.
        /// </summary>
        public ScreenOrientation RequestedOrientation { get; set; }
        public ComponentName ComponentName => new ComponentName(this, GetType());
        /// <summary>The activity that started this one for a result, or null.</summary>
        public ComponentName CallingActivity => (ResultTo as Activity ?? (ResultTo as AndroidX.Fragment.App.Fragment)?.Activity)?.ComponentName;
        public Window Window => window ??= new Window(this);
        public IWindowManager WindowManager => (IWindowManager)GetSystemService(WindowService);
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public MenuInflater MenuInflater => new MenuInflater(this);
        public View CurrentFocus => Decor.FindFocus();
        public bool IsTaskRoot => DeviceRuntime.Activities.FirstOrDefault() == this;
        internal IMenu OptionsMenu;

        /// <summary>The window's content frame (android.R.id.content).</summary>
        internal FrameLayout Decor => decor ??= new FrameLayout(this) { Id = Android.Resource.Id.Content };

        public void SetContentView(int layoutResID)
        {
            Decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Decor, true);
        }

        public void SetContentView(View view)
        {
            Decor.RemoveAllViews();
            Decor.AddView(view);
        }

        public View FindViewById(int id) => Decor.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Decor.FindViewById<T>(id);

        public void SetTitle(int titleId) => Title = Resources.GetString(titleId);
        public void SetResult(Result resultCode) { ResultCode = resultCode; ResultData = null; }
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

        public virtual void Finish() => ActivityStack.Finish(this);
        /// <summary>
        /// Finishes every activity on the stack and drops their pending results. Android finishes
        /// only this activity and those below it in the task that share its affinity.
        /// </summary>
        public void FinishAffinity() => ActivityStack.FinishAll();
        public void FinishAndRemoveTask() => ActivityStack.FinishAll();
        /// <summary>
        /// Moves nothing and always returns true. Android moves the task to the back, and returns
        /// false when nonRoot is false and this activity is not the task's root.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot) => true;

        public override void StartActivity(Intent intent) => ActivityStack.Start(intent, this, null, -1);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => ActivityStack.Start(intent, this, this, requestCode);
        /// <summary>
        /// Ignores both animations in this stub; Android plays them for the transition just started
        /// or finished.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        /// <summary>Runs at once on the UI thread, else queues it there.</summary>
        public void RunOnUiThread(Action action)
        {
            if (DeviceRuntime.IsUiThread)
                action();
            else
                DeviceRuntime.Post(action);
        }

        public void InvalidateOptionsMenu() => DeviceRuntime.Post(() => { if (State == Stage.Resumed) ActivityStack.CreateOptionsMenu(this); });

        public virtual void OnBackPressed() => Finish();
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }

        protected virtual void OnCreate(Bundle savedInstanceState) => Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() => Application?.Dispatch(c => c.OnActivityStarted(this));
        protected virtual void OnRestart() { }
        protected virtual void OnResume() => Application?.Dispatch(c => c.OnActivityResumed(this));
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() => Application?.Dispatch(c => c.OnActivityPaused(this));
        protected virtual void OnStop() => Application?.Dispatch(c => c.OnActivityStopped(this));
        protected virtual void OnDestroy() => Application?.Dispatch(c => c.OnActivityDestroyed(this));
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }

        internal virtual void HostStateChanged() { }
        internal virtual void DispatchFragmentsMenu(IMenu menu) { }
        internal virtual bool DispatchFragmentsItem(IMenuItem item) => false;

        /// <summary>A tap on an options menu item: the activity first, then its fragments.</summary>
        internal void SelectMenuItem(IMenuItem item)
        {
            if (!OnOptionsItemSelected(item))
                DispatchFragmentsItem(item);
        }
        internal virtual void ExecutePendingFragments() { }
        internal virtual void DeliverResult(object target, int requestCode, Result resultCode, Intent data)
            => OnActivityResult(requestCode, resultCode, data);

        /// <summary>
        /// OnCreate and OnPostCreate always get a null bundle, and nothing here calls
        /// OnSaveInstanceState. Android passes the saved state when it recreates an activity.
        /// </summary>
        internal void DoCreate() { State = Stage.Created; OnCreate(null); OnPostCreate(null); HostStateChanged(); }
        internal void DoStart(bool restart)
        {
            if (restart) OnRestart();
            ExecutePendingFragments();
            State = Stage.Started; OnStart(); HostStateChanged();
        }
        internal void DoResume() { State = Stage.Resumed; OnResume(); OnPostResume(); HostStateChanged(); }
        internal void DoPause() { State = Stage.Started; HostStateChanged(); OnPause(); }
        internal void DoStop() { State = Stage.Created; HostStateChanged(); OnStop(); }
        internal void DoDestroy() { State = Stage.Destroyed; HostStateChanged(); OnDestroy(); }
        internal void DoNewIntent(Intent intent) => OnNewIntent(intent);
        internal void DoActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    /// <summary>
    /// The device's activity stack. Starts and finishes are applied together on the UI thread after the
    /// current handler returns, in Android's order: pause the top, create/start the new one, deliver
    /// results, resume the new top, then stop covered and destroy finished activities.
    /// </summary>
    internal static class ActivityStack
    {
        private sealed class Launch
        {
            public Intent Intent;
            public object Requester;
            public int RequestCode;
        }

        private static readonly List<Launch> launches = new List<Launch>();
        private static bool posted;

        static ActivityStack() => DeviceRuntime.Resetting += () => { launches.Clear(); posted = false; };

        private static List<Activity> Stack => DeviceRuntime.Activities;

        public static void Start(Intent intent, Activity from, object requester, int requestCode)
        {
            var type = intent.Component?.Type;
            if (type == null)
            {
                if (intent.ResolveActivity(null) == null)
                    throw new ActivityNotFoundException("No Activity found to handle " + intent);
                // An intent without an activity class is never launched here. When something
                // resolves it, it is only added to the device events and the call returns; Android
                // would start the handling app's activity.
                DeviceRuntime.AddEvent("intent", (intent.Action ?? "").Replace("android.intent.action.", "") + " " + intent.Data, 10);
                return;
            }
            if (!typeof(Activity).IsAssignableFrom(type))
                throw new ActivityNotFoundException("Unable to find explicit activity class {" + type.FullName + "}");
            launches.Add(new Launch { Intent = intent, Requester = requester, RequestCode = requestCode });
            Post();
        }

        public static void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            Post();
        }

        public static void FinishAll()
        {
            foreach (var a in Stack)
            {
                a.IsFinishing = true;
                a.ResultTo = null;
            }
            Post();
        }

        private static void Post()
        {
            if (posted)
                return;
            posted = true;
            DeviceRuntime.Post(Settle);
        }

        private static ActivityAttribute Attr(Type type) => (ActivityAttribute)Attribute.GetCustomAttribute(type, typeof(ActivityAttribute));

        private static void Settle()
        {
            posted = false;
            var before = Stack.LastOrDefault(a => a.State == Activity.Stage.Resumed);
            while (launches.Count > 0)
            {
                var launch = launches[0];
                launches.RemoveAt(0);
                var type = launch.Intent.Component.Type;
                var flags = launch.Intent.Flags;
                // Only the SingleTop launch mode is honoured, so an activity declared SingleTask
                // or SingleInstance gets a new instance here. Android reuses the existing one,
                // clears the activities above it and calls OnNewIntent.
                var singleTop = flags.HasFlag(ActivityFlags.SingleTop) || Attr(type)?.LaunchMode == LaunchMode.SingleTop;
                var existing = Stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
                if (flags.HasFlag(ActivityFlags.NewTask) && flags.HasFlag(ActivityFlags.ClearTask))
                    Stack.ForEach(a => { a.IsFinishing = true; a.ResultTo = null; });
                else if (existing != null && flags.HasFlag(ActivityFlags.ClearTop))
                {
                    foreach (var a in Stack.Skip(Stack.IndexOf(existing) + 1))
                        a.IsFinishing = true;
                    if (singleTop)
                    {
                        existing.Pending.Add(() => existing.DoNewIntent(launch.Intent));
                        continue;
                    }
                    existing.IsFinishing = true;
                }
                else if (existing != null && flags.HasFlag(ActivityFlags.ReorderToFront))
                {
                    Stack.Remove(existing);
                    Stack.Add(existing);
                    existing.Pending.Add(() => existing.DoNewIntent(launch.Intent));
                    continue;
                }
                else if (singleTop && existing != null && existing == Stack.LastOrDefault(a => !a.IsFinishing))
                {
                    existing.Pending.Add(() => existing.DoNewIntent(launch.Intent));
                    continue;
                }
                if (before != null && before.State == Activity.Stage.Resumed)
                    before.DoPause();
                var previous = Stack.LastOrDefault(a => !a.IsFinishing);
                if (previous != null && Attr(previous.GetType())?.NoHistory == true)
                    previous.IsFinishing = true;
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = launch.Intent;
                activity.ResultTo = launch.Requester;
                activity.RequestCode = launch.RequestCode;
                Stack.Add(activity);
                activity.DoCreate();
                if (!activity.IsFinishing)
                    activity.DoStart(false);
            }

            var top = Stack.LastOrDefault(a => !a.IsFinishing);
            foreach (var a in Stack.Where(a => a != top && a.State == Activity.Stage.Resumed).ToList())
                a.DoPause();
            DeliverResults();
            if (top != null)
            {
                if (top.State == Activity.Stage.Created)
                    top.DoStart(true);
                // As on Android, a resumed activity is paused for a new intent and resumed after it.
                if (top.Pending.Count > 0 && top.State == Activity.Stage.Resumed)
                    top.DoPause();
                while (top.Pending.Count > 0)
                {
                    var action = top.Pending[0];
                    top.Pending.RemoveAt(0);
                    action();
                }
                if (top.State != Activity.Stage.Resumed && !top.IsFinishing)
                {
                    top.DoResume();
                    CreateOptionsMenu(top);
                }
            }
            // An activity that finished in the top's pending work (e.g. in OnActivityResult) still
            // hands its result to its caller.
            DeliverResults();
            foreach (var a in Stack.Where(a => a != top && a.State == Activity.Stage.Started).ToList())
                a.DoStop();
            foreach (var a in Stack.Where(a => a.IsFinishing).Reverse().ToList())
            {
                if (a.State == Activity.Stage.Resumed) a.DoPause();
                if (a.State == Activity.Stage.Started) a.DoStop();
                a.DoDestroy();
                Stack.Remove(a);
                DeviceRuntime.Dialogs.RemoveAll(d => d.Context == a);
            }
            if (launches.Count > 0 || Stack.Any(a => a.IsFinishing) || (top != null && top.IsFinishing))
                Post();
        }

        private static void DeliverResults()
        {
            foreach (var done in Stack.Where(a => a.IsFinishing && a.ResultTo != null).ToList())
            {
                var target = done.ResultTo;
                var owner = target as Activity ?? (target as AndroidX.Fragment.App.Fragment)?.Activity;
                owner?.Pending.Add(() => owner.DeliverResult(target, done.RequestCode, done.ResultCode, done.ResultData));
                done.ResultTo = null;
            }
        }

        /// <summary>Builds the options menu of the resumed activity (shown on screen, tapped by id).</summary>
        public static void CreateOptionsMenu(Activity activity)
        {
            var menu = new Menu();
            activity.OnCreateOptionsMenu(menu);
            activity.DispatchFragmentsMenu(menu);
            activity.OnPrepareOptionsMenu(menu);
            activity.OptionsMenu = menu.Size() > 0 ? menu : null;
        }
    }

    /// <summary>A window over the activity; the device lists open dialogs on its screen.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private View content;

        public Dialog(Context context) { Context = context; }
        public Dialog(Context context, int themeResId) : this(context) { }

        public Context Context { get; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        /// <summary>
        /// Gives the owning activity's window, or null for a non-activity context; on Android a
        /// dialog has a window of its own.
        /// </summary>
        public Window Window => (Context as Activity)?.Window;
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        /// <summary>Title, message and button texts shown on the device screen.</summary>
        public virtual string ScreenTitle => null;
        public virtual string ScreenMessage => null;
        public virtual IList<string> ScreenButtons => new string[0];
        public View ContentView => content;

        public void SetContentView(int layoutResID) => content = new LayoutInflater(Context).Inflate(layoutResID, null);
        public void SetContentView(View view) => content = view;
        public View FindViewById(int id) => content?.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => content?.FindViewById<T>(id);
        public void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// Ignored in this stub; Android sets whether a touch outside a cancelable dialog cancels
        /// it.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }

        public virtual void Show()
        {
            DeviceRuntime.CheckUiThread("Can't create handler inside thread that has not called Looper.prepare()");
            if (IsShowing)
                return;
            IsShowing = true;
            DeviceRuntime.Dialogs.Add(this);
        }

        public void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            DeviceRuntime.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>Taps the button whose text matches; false when there is none.</summary>
        public virtual bool TapButton(string text) => false;
    }

    public class AlertDialog : Dialog
    {
        private readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
        private string title;
        private string message;

        protected AlertDialog(Context context) : base(context) { }

        public void SetTitle(string text) => title = text;
        public void SetMessage(string text) => message = text;
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons[whichButton] = (text, handler);

        public override string ScreenTitle => title;
        public override string ScreenMessage => message;
        public override IList<string> ScreenButtons => new[] { -1, -3, -2 }.Where(buttons.ContainsKey).Select(b => buttons[b].Text).ToList();

        public override bool TapButton(string text)
        {
            foreach (var pair in buttons)
            {
                if (string.Equals(pair.Value.Text?.Trim(), text?.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    pair.Value.Handler?.Invoke(this, new DialogClickEventArgs(pair.Key));
                    Dismiss();
                    return true;
                }
            }
            return false;
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context context;
            private string title, message;
            private bool cancelable = true;
            private View view;
            private int viewRes;
            private readonly Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
            private EventHandler dismiss;

            public Builder(Context context) { this.context = context; }
            public Builder(Context context, int themeResId) : this(context) { }

            public Builder SetTitle(string text) { title = text; return this; }
            public Builder SetTitle(int textId) => SetTitle(context.GetString(textId));
            public Builder SetTitle(Java.Lang.ICharSequence text) => SetTitle(text?.ToString());
            public Builder SetMessage(string text) { message = text; return this; }
            public Builder SetMessage(int textId) => SetMessage(context.GetString(textId));
            public Builder SetMessage(Java.Lang.ICharSequence text) => SetMessage(text?.ToString());
            public Builder SetCancelable(bool flag) { cancelable = flag; return this; }
            public Builder SetView(View view) { this.view = view; return this; }
            public Builder SetView(int layoutResId) { viewRes = layoutResId; return this; }
            public Builder SetOnDismissListener(EventHandler handler) { dismiss = handler; return this; }

            private Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler) { buttons[which] = (text, handler); return this; }
            private static EventHandler<DialogClickEventArgs> Wrap(IDialogInterfaceOnClickListener listener)
                => listener == null ? null : (s, e) => listener.OnClick((IDialogInterface)s, e.Which);

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-1, text, handler);
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(-1, context.GetString(textId), handler);
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Button(-1, text, Wrap(listener));
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-2, text, handler);
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(-2, context.GetString(textId), handler);
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Button(-2, text, Wrap(listener));
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-3, text, handler);
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(-3, context.GetString(textId), handler);

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context) { title = title, message = message };
                foreach (var b in buttons)
                    dialog.buttons[b.Key] = b.Value;
                dialog.SetCancelable(cancelable);
                if (view != null) dialog.SetContentView(view);
                else if (viewRes != 0) dialog.SetContentView(viewRes);
                if (dismiss != null) dialog.DismissEvent += dismiss;
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    public enum NotificationImportance { Unspecified = -1000, None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 134217728, CancelCurrent = 268435456, OneShot = 1073741824, Immutable = 67108864 }

    public class Notification : Java.Lang.Object
    {
        internal string Title;
        internal string Text;
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; set; }
        public string Description { get; set; }
        public string Group { get; set; }
        public int LightColor { get; set; }
        /// <summary>
        /// These three are ignored here; Android stores the settings on the channel.
        /// </summary>
        public void EnableLights(bool lights) { }
        public void EnableVibration(bool vibration) { }
        public void SetShowBadge(bool showBadge) { }
    }

    public class NotificationChannelGroup : Java.Lang.Object
    {
        public NotificationChannelGroup(string id, string name) { Id = id; Name = name; }
        public string Id { get; }
        public string Name { get; }
    }

    /// <summary>Posted notifications appear among the device's events; a cancelled one leaves the screen.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        private static readonly Dictionary<int, DeviceEvent> posted = new Dictionary<int, DeviceEvent>();
        private readonly List<NotificationChannel> channels = new List<NotificationChannel>();
        public IList<NotificationChannel> NotificationChannels => channels.ToList();
        /// <summary>
        /// Always true here; Android reports whether the user has blocked the app's notifications.
        /// </summary>
        public bool AreNotificationsEnabled() => true;
        public void CreateNotificationChannel(NotificationChannel channel) { channels.RemoveAll(c => c.Id == channel.Id); channels.Add(channel); }
        /// <summary>
        /// Does nothing here; Android registers the group so that channels can be listed under it.
        /// </summary>
        public void CreateNotificationChannelGroup(NotificationChannelGroup group) { }
        public NotificationChannel GetNotificationChannel(string id) => channels.FirstOrDefault(c => c.Id == id);
        public void Notify(int id, Notification notification)
        {
            DeviceRuntime.AddEvent("notification", notification.Title + ": " + notification.Text, 10);
            posted[id] = DeviceRuntime.Events[DeviceRuntime.Events.Count - 1];
        }

        public void Cancel(int id)
        {
            if (posted.Remove(id, out var shown))
                DeviceRuntime.Events.Remove(shown);
        }
        /// <summary>
        /// Unlike Cancel, this leaves every posted notification on screen in this stub; Android
        /// removes all of the app's notifications.
        /// </summary>
        public void CancelAll() { }
    }

    public class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Intent intent) { Intent = intent; }
        internal Intent Intent { get; }
        /// <summary>
        /// Ignores the request code and the flags, and wraps the intent in a new object on each
        /// call. Android matches an existing PendingIntent by intent and request code, and applies
        /// flags such as UpdateCurrent or Immutable.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }
}
