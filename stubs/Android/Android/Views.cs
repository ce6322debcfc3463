// Stand-in for Mono.Android (Android.Views, Android.Views.InputMethods), written from this app's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterHorizontal = 1, CenterVertical = 16, Center = 17,
        Start = 8388611, End = 8388613,
    }

    [Flags]
    public enum SoftInput { StateUnspecified = 0, StateHidden = 2, StateAlwaysHidden = 3, AdjustResize = 16, AdjustPan = 32 }

    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128, Fullscreen = 1024, Secure = 8192, TranslucentStatus = 67108864, DrawsSystemBarBackgrounds = int.MinValue }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }
    }

    /// <summary>A view: plain state the app sets (text, visibility, listeners, layout params ...). Nothing is drawn.</summary>
    public class View : Java.Lang.Object
    {
        private EventHandler click;
        private IOnClickListener clickListener;
        private IOnScrollChangeListener scrollListener;
        private ViewTreeObserver observer;
        private bool focused;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { LayoutXml.ApplyViewAttributes(this, attrs); }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }
        public Resources Resources => Context.Resources;
        public int Id { get; set; } = -1;
        private ViewStates visibility;
        public ViewStates Visibility { get => visibility; set { CheckThread(); visibility = value; } }

        /// <summary>Views shown in an activity's window may be touched only on the UI thread.</summary>
        internal void CheckThread()
        {
            // In this stub, Visibility is the only View setter that calls this check, and it
            // applies only to a view whose root is the parentless content view. Android throws
            // CalledFromWrongThreadException for most changes that request layout or redraw on any
            // view attached to a window.
            if (!DeviceRuntime.IsUiThread && RootView.Id == Android.Resource.Id.Content && RootView.Parent == null)
                DeviceRuntime.CheckUiThread("Only the original thread that created a view hierarchy can touch its views.");
        }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool LongClickable { get; set; }
        public bool SaveEnabled { get; set; } = true;
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public bool Selected { get; set; }
        public bool Activated { get; set; }
        public float Alpha { get; set; } = 1f;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float Elevation { get; set; }
        public string ContentDescription { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public Drawable Background { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        public TouchDelegate TouchDelegate { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int PaddingStart => PaddingLeft;
        public int PaddingEnd => PaddingRight;
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int Width => MeasuredWidth;
        public int Height => MeasuredHeight;
        /// <summary>
        /// Left and Top are always 0 here, and Right and Bottom equal the measured size, whereas on
        /// Android they give the view's position in its parent after layout.
        /// </summary>
        public int Left => 0;
        public int Top => 0;
        public int Right => Width;
        public int Bottom => Height;
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        protected int SuggestedMinimumWidth => 0;
        protected int SuggestedMinimumHeight => 0;
        public bool IsFocused => focused;
        public bool HasFocus => FindFocus() != null;
        /// <summary>
        /// Each read gives a new Binder in this stub, whereas Android returns the token of the
        /// window the view is attached to, the same object on each read, and null while the view is
        /// detached.
        /// </summary>
        public IBinder WindowToken => new Binder();
        public View RootView => Parent is View parent ? parent.RootView : this;
        public ViewTreeObserver ViewTreeObserver => observer ??= new ViewTreeObserver();

        /// <summary>Shown: this view and all its parents are visible.</summary>
        public bool IsShown => Visibility == ViewStates.Visible && (Parent == null || (Parent is View p && p.IsShown));

        public event EventHandler Click { add { click += value; Clickable = true; } remove { click -= value; } }
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        internal bool HasClickHandler => click != null || clickListener != null;

        public void SetOnClickListener(IOnClickListener listener) { clickListener = listener; Clickable = true; }
        public void SetOnScrollChangeListener(IOnScrollChangeListener listener) => scrollListener = listener;

        /// <summary>Calls the click listener and the Click handlers; true when there was one.</summary>
        public virtual bool PerformClick()
        {
            var handled = false;
            // Both the listener and every Click handler run here. In Xamarin.Android, the Click
            // event is backed by the view's single OnClickListener, so setting a listener and
            // adding Click replace each other and only one runs.
            if (clickListener != null) { clickListener.OnClick(this); handled = true; }
            if (click != null) { click(this, EventArgs.Empty); handled = true; }
            return handled;
        }

        public bool CallOnClick() => PerformClick();

        public bool RequestFocus()
        {
            // This stub always takes focus and returns true, whereas Android's RequestFocus
            // returns false without focusing a view that is not focusable or not visible.
            if (focused)
                return true;
            (RootView.FindFocus())?.ClearFocus();
            focused = true;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        public void ClearFocus()
        {
            if (!focused)
                return;
            focused = false;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
        }

        public virtual View FindFocus() => focused ? this : null;

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : new GradientDrawable { ResourceId = resid };
        public void SetBackgroundDrawable(Drawable background) => Background = background;
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }

        public void Invalidate() { }
        public void PostInvalidate() { }
        public void RequestLayout() { }
        public bool Post(Action action) { DeviceRuntime.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { DeviceRuntime.Post(action, delayMillis); return true; }
        public bool RemoveCallbacks(Action action) { DeviceRuntime.RemoveCallbacks(action); return true; }
        public void ClearAnimation() { }

        public void ScrollTo(int x, int y)
        {
            int oldX = ScrollX, oldY = ScrollY;
            // As on Android, only a scroll that moves the view reports a change.
            if (x == oldX && y == oldY)
                return;
            ScrollX = x;
            ScrollY = y;
            scrollListener?.OnScrollChange(this, x, y, oldX, oldY);
            observer?.OnScrollChanged();
        }

        public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);

        public View FindViewById(int id) => id == -1 || id == 0 ? null : FindById(id);

        internal virtual View FindById(int id) => Id == id ? this : null;

        public T FindViewById<T>(int id) where T : View
        {
            var view = FindViewById(id);
            if (view == null)
                return null;
            return view as T ?? throw new InvalidCastException("Unable to convert instance of type '" + view.GetType().FullName + "' (@id/"
                + DeviceRuntime.ResourceName(id) + ") to type '" + typeof(T).FullName + "'.");
        }

        public static View Inflate(Context context, int resource, ViewGroup root) => new LayoutInflater(context).Inflate(resource, root);

        public void GetHitRect(Rect outRect) => outRect.Set(Left, Top, Right, Bottom);
        public virtual void GetDrawingRect(Rect outRect) => outRect.Set(ScrollX, ScrollY, ScrollX + Width, ScrollY + Height);
        public virtual void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            // This stub reports the whole screen, whereas Android's frame excludes areas covered
            // by system windows such as the status bar and the soft keyboard.
            var metrics = Resources.DisplayMetrics;
            outRect.Set(0, 0, metrics.WidthPixels, metrics.HeightPixels);
        }

        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            => SetMeasuredDimension(GetDefaultSize(SuggestedMinimumWidth, widthMeasureSpec), GetDefaultSize(SuggestedMinimumHeight, heightMeasureSpec));
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        protected virtual void OnFinishInflate() { }
        internal void FinishInflate() => OnFinishInflate();
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        /// <summary>Nothing lays views out here: the host measures the view a finger touches.</summary>
        internal void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }
        public static int GetDefaultSize(int size, int measureSpec) => (MeasureSpecMode)MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize(measureSpec);

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnScrollChangeListener : IJavaObject
        {
            void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        public static class MeasureSpec
        {
            public static int GetMode(int measureSpec) => measureSpec & unchecked((int)0xC0000000);
            public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
        }
    }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = int.MinValue }

    /// <summary>A view holding children in order.</summary>
    public abstract class ViewGroup : View, IViewParent
    {
        private readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }
        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        IViewParent IViewParent.Parent => Parent;
        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        public int IndexOfChild(View child) => children.IndexOf(child);
        internal IReadOnlyList<View> Children => children;

        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
        public virtual void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));
        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = @params;
            child.Parent = this;
            // An index past the end appends the child here, whereas Android's AddView throws
            // IndexOutOfBoundsException for an index greater than the child count.
            if (index < 0 || index > children.Count)
                children.Add(child);
            else
                children.Insert(index, child);
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
                view.Parent = null;
        }

        public void RemoveViewAt(int index) => RemoveView(children[index]);

        public virtual void RemoveAllViews()
        {
            foreach (var child in children)
                child.Parent = null;
            children.Clear();
        }

        public void RemoveAllViewsInLayout() => RemoveAllViews();
        public void SetClipToPadding(bool clipToPadding) { }
        public void SetClipChildren(bool clipChildren) { }

        internal override View FindById(int id)
        {
            if (Id == id)
                return this;
            foreach (var child in children)
            {
                var found = child.FindById(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        public override View FindFocus() => base.FindFocus() ?? children.Select(c => c.FindFocus()).FirstOrDefault(f => f != null);

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        /// <summary>
        /// This stub returns a MarginLayoutParams filled by LayoutXml.ReadLayoutParams, whereas
        /// Android's ViewGroup.GenerateLayoutParams returns a plain LayoutParams and subclasses
        /// such as LinearLayout return their own kinds.
        /// </summary>
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => LayoutXml.ReadLayoutParams(new MarginLayoutParams(0, 0), attrs);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public int MarginStart { get => LeftMargin; set => LeftMargin = value; }
            public int MarginEnd { get => RightMargin; set => RightMargin = value; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    /// <summary>Fires its listeners: GlobalLayout once after a handler is added (the first layout pass), ScrollChanged on scrolls.</summary>
    public class ViewTreeObserver : Java.Lang.Object
    {
        private EventHandler globalLayout;
        public bool IsAlive => true;
        public event EventHandler GlobalLayout
        {
            add
            {
                globalLayout += value;
                // The handler is called only once here, on a later turn of the UI queue and only
                // if it is still registered, whereas Android calls GlobalLayout handlers after
                // every layout pass until they are removed.
                DeviceRuntime.Post(() => { if (globalLayout != null && globalLayout.GetInvocationList().Contains(value)) value(this, EventArgs.Empty); });
            }
            remove { globalLayout -= value; }
        }
        public event EventHandler ScrollChanged;
        internal void OnScrollChanged() => ScrollChanged?.Invoke(this, EventArgs.Empty);
    }

    public class TouchDelegate : Java.Lang.Object
    {
        /// <summary>
        /// The bounds and delegate view are dropped, so touches are never forwarded, unlike with
        /// Android's TouchDelegate.
        /// </summary>
        public TouchDelegate(Rect bounds, View delegateView) { }
    }

    public class MotionEvent : Java.Lang.Object
    {
        private readonly float x, y;
        private MotionEvent(MotionEventActions action, float x, float y) { Action = action; this.x = x; this.y = y; }
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action, x, y);
        public MotionEventActions Action { get; }
        public float GetX() => x;
        public float GetY() => y;
    }

    /// <summary>Builds views from the app's layout resources (see LayoutXml).</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context) { Context = context; }
        public Context Context { get; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => LayoutXml.Inflate(Context, resource, root, attachToRoot);
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
        public InflateException(string message, Exception inner) : base(message) { Inner = inner; }
        public Exception Inner { get; }
        public override string Message => Inner == null ? base.Message : base.Message + ": " + Inner.GetType().Name + ": " + Inner.Message;
    }

    public interface IMenu : IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();
        void Clear();
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetIcon(Drawable icon);
        IMenuItem SetTitle(string title);
    }

    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        private readonly List<MenuItem> items = new List<MenuItem>();
        /// <summary>
        /// groupId and order are ignored and items stay in the order added, whereas Android sorts
        /// menu items by their order value.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title) { var item = new MenuItem(itemId, title); items.Add(item); return item; }
        public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);
        public IMenuItem GetItem(int index) => items[index];
        public int Size() => items.Count;
        public void Clear() => items.Clear();
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        private string title;
        public MenuItem(int id, string title) { ItemId = id; this.title = title; }
        public int ItemId { get; }
        public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(title);
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetIcon(int iconRes) => this;
        public IMenuItem SetIcon(Drawable icon) => this;
        public IMenuItem SetTitle(string title) { this.title = title; return this; }
        public override string ToString() => title;
    }

    /// <summary>Fills a menu from the app's menu resource (Resources/menu/NAME.xml: item id and title).</summary>
    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context context;
        public MenuInflater(Context context) { this.context = context; }

        public void Inflate(int menuRes, IMenu menu)
        {
            var doc = DeviceRuntime.LoadXml("Resources/menu/" + DeviceRuntime.ResourceName(menuRes) + ".xml")
                ?? throw new Resources.NotFoundException("Resource ID #0x" + menuRes.ToString("x") + " (menu)");
            // Every item element in the file, nested ones included, lands in the same flat menu,
            // and only id, title, visible and enabled are read. Android inflates an item's inner
            // menu as a submenu.
            foreach (var item in doc.GetElementsByTagName("item").OfType<System.Xml.XmlElement>())
            {
                var added = menu.Add(0, DeviceRuntime.ResolveReference(item.GetAttribute("id", DeviceRuntime.AndroidNs)), 0,
                    DeviceRuntime.ResolveText(item.GetAttribute("title", DeviceRuntime.AndroidNs)));
                added.SetVisible(item.GetAttribute("visible", DeviceRuntime.AndroidNs) != "false");
                added.SetEnabled(item.GetAttribute("enabled", DeviceRuntime.AndroidNs) != "false");
            }
        }
    }

    public class ActionMode : Java.Lang.Object
    {
        public interface ICallback : IJavaObject
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            void OnDestroyActionMode(ActionMode mode);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }

    public class Window : Java.Lang.Object
    {
        private readonly Activity activity;
        internal Window(Activity activity) { this.activity = activity; }
        public View DecorView => activity.Decor;
        public WindowManagerFlags Flags { get; private set; }
        public SoftInput SoftInputMode { get; private set; }
        public Color StatusBarColor { get; set; }
        public void SetStatusBarColor(Color color) => StatusBarColor = color;
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
        public void SetBackgroundDrawable(Drawable drawable) { }
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.CopyFrom(Application.Context.Resources.DisplayMetrics);
        public void GetSize(Point outSize)
        {
            var metrics = Application.Context.Resources.DisplayMetrics;
            outSize.Set(metrics.WidthPixels, metrics.HeightPixels);
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    /// <summary>There is no soft keyboard; the calls succeed.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;
        public bool ShowSoftInput(View view, ShowFlags flags) => true;
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) { }
    }
}
