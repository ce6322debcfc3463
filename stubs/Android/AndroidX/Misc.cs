// Stand-in for AndroidX.Core, AndroidX.CardView, AndroidX.SwipeRefreshLayout and AndroidX.ViewPager, written from this app's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        /// <summary>
        /// Always Granted, unlike AndroidX, which reports the permission's real state.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;
        public static Drawable GetDrawable(Context context, int id) => context.GetDrawable(id);
        public static int GetColor(Context context, int id) => context.GetColor(id);
    }
}

namespace AndroidX.Core.App
{
    /// <summary>Every permission is granted: the result comes back on the UI thread.</summary>
    public class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        /// <summary>
        /// Granted for every permission without a dialog, unlike AndroidX, where the user answers.
        /// </summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
            => DeviceRuntime.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
        /// <summary>
        /// Always false here, while AndroidX returns true after the user has denied the permission
        /// without choosing not to be asked again.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;
        public static void FinishAffinity(Activity activity) => activity.FinishAffinity();
    }

    public class NotificationCompat : Java.Lang.Object
    {
        public const int PriorityDefault = 0;
        public const int PriorityHigh = 1;
        public const int PriorityLow = -1;

        public abstract class Style : Java.Lang.Object { }

        public class BigTextStyle : Style
        {
            public BigTextStyle BigText(string text) => this;
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification notification = new Notification();
            public Builder(Context context, string channelId) { }
            /// <summary>
            /// The icon is dropped, as are the style, category, priority, ongoing, auto-cancel and
            /// content intent setters below; only title and text reach the built notification,
            /// unlike AndroidX, which keeps them all.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetStyle(Style style) => this;
            public Builder SetCategory(string category) => this;
            public Builder SetPriority(int priority) => this;
            public Builder SetOngoing(bool ongoing) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetContentIntent(PendingIntent intent) => this;
            public Notification Build() => notification;
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        private readonly Context context;
        private NotificationManagerCompat(Context context) { this.context = context; }
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat(context);
        /// <summary>
        /// Always true, unlike AndroidX, which reflects whether the user blocked the app's
        /// notifications.
        /// </summary>
        public bool AreNotificationsEnabled() => true;
        public void Notify(int id, Notification notification) => ((NotificationManager)context.GetSystemService(Context.NotificationService)).Notify(id, notification);
        /// <summary>
        /// Does nothing, unlike AndroidX, which removes the shown notification with this id.
        /// </summary>
        public void Cancel(int id) { }
    }
}

namespace AndroidX.Core.Widget
{
    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context) : base(context) { }
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Jumps at once, unlike AndroidX, which animates the scroll.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
    }
}

namespace AndroidX.Core.Graphics.Drawable
{
    public static class DrawableCompat
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable) => drawable;
        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint) => drawable.SetTint(tint);
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public int CardBackgroundColor { get; private set; }
        public float Radius { get; set; }
        public float CardElevation { get; set; }
        public void SetCardBackgroundColor(int color) => CardBackgroundColor = color;
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool Refreshing { get; set; }
        public event EventHandler Refresh;
        public void SetColorSchemeColors(params int[] colors) { }
        /// <summary>A finger pulls the layout down: it shows its spinner and asks the app to refresh.</summary>
        internal void Pull() { Refreshing = true; Refresh?.Invoke(this, EventArgs.Empty); }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;
        internal readonly List<ViewPager> Views = new List<ViewPager>();

        protected PagerAdapter() { }
        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.RuntimeException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.RuntimeException("Required method destroyItem was not overridden");
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();
        public virtual float GetPageWidth(int position) => 1f;
        public void NotifyDataSetChanged() { foreach (var view in Views) view.RequestPages(); }
    }

    /// <summary>Holds one page per adapter position as children; the current item is the page shown.</summary>
    public class ViewPager : ViewGroup
    {
        private PagerAdapter adapter;
        private bool posted;
        private int current;
        private readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        internal readonly List<Java.Lang.Object> Items = new List<Java.Lang.Object>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    for (var i = 0; i < Items.Count; i++)
                        adapter.DestroyItem(this, i, Items[i]);
                    Items.Clear();
                    adapter.Views.Remove(this);
                }
                adapter = value;
                current = 0;
                adapter?.Views.Add(this);
                RequestPages();
            }
        }

        public int CurrentItem { get => current; set => SetCurrentItem(value, true); }
        public int OffscreenPageLimit { get; set; } = 1;
        public int PageMargin { get; set; }
        public event EventHandler<PageSelectedEventArgs> PageSelected;
        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);
        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => listeners.Remove(listener);
        public void ClearOnPageChangeListeners() => listeners.Clear();

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            var count = adapter?.Count ?? 0;
            item = Math.Max(0, Math.Min(item, count - 1));
            if (item == current || count == 0)
                return;
            current = item;
            // The smoothScroll flag is ignored and no OnPageScrolled or OnPageScrollStateChanged
            // calls are made, unlike AndroidX, which reports scrolling to listeners.
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            foreach (var l in listeners.ToList())
                l.OnPageSelected(item);
        }

        /// <summary>The view of the page at a position (null when absent).</summary>
        internal View PageView(int position)
            => position < Items.Count ? Enumerable.Range(0, ChildCount).Select(GetChildAt).FirstOrDefault(c => adapter.IsViewFromObject(c, Items[position])) : null;

        internal void RequestPages()
        {
            if (posted)
                return;
            posted = true;
            DeviceRuntime.Post(() =>
            {
                posted = false;
                if (adapter == null)
                    return;
                for (var i = Items.Count - 1; i >= 0; i--)
                {
                    if (i >= adapter.Count || adapter.GetItemPosition(Items[i]) == PagerAdapter.PositionNone)
                    {
                        adapter.DestroyItem(this, i, Items[i]);
                        Items[i] = null;
                    }
                }
                while (Items.Count > adapter.Count)
                    Items.RemoveAt(Items.Count - 1);
                // Every page is instantiated and kept, unlike AndroidX, which holds only the
                // current page and OffscreenPageLimit pages on each side.
                for (var i = 0; i < adapter.Count; i++)
                {
                    if (i == Items.Count)
                        Items.Add(null);
                    Items[i] ??= adapter.InstantiateItem(this, i);
                }
                current = Math.Max(0, Math.Min(current, adapter.Count - 1));
            });
        }

        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }
}
