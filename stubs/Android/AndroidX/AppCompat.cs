// Stand-in for AndroidX.AppCompat (AndroidX.AppCompat.App, AndroidX.AppCompat.Widget), written from this app's calls.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ActionBar SupportActionBar { get; private set; }
        /// <summary>As on a phone, a new action bar rebuilds the options menu.</summary>
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { SupportActionBar = toolbar == null ? null : new ActionBar(toolbar); InvalidateOptionsMenu(); }
        public void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();
        /// <summary>
        /// This stub calls OnBackPressed, unlike AndroidX, which navigates to the declared parent
        /// activity and returns false when there is none.
        /// </summary>
        public virtual bool OnSupportNavigateUp() { OnBackPressed(); return true; }
    }

    public class ActionBar : Java.Lang.Object
    {
        private readonly AndroidX.AppCompat.Widget.Toolbar toolbar;
        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { this.toolbar = toolbar; }
        public string Title { get => toolbar.Title; set => toolbar.Title = value; }
        public bool IsShowing => toolbar.Visibility == Android.Views.ViewStates.Visible;
        public void Hide() => toolbar.Visibility = Android.Views.ViewStates.Gone;
        public void Show() => toolbar.Visibility = Android.Views.ViewStates.Visible;
        /// <summary>
        /// Empty in this stub, so no Up arrow appears, unlike AndroidX, which shows it in the
        /// action bar.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
        public void SetHomeAsUpIndicator(int resId) { }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context) { }
        public AppCompatImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class AppCompatButton : Button
    {
        public AppCompatButton(Context context) : base(context) { }
        public AppCompatButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context) { }
        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayoutCompat : LinearLayout
    {
        public LinearLayoutCompat(Context context) : base(context) { }
        public LinearLayoutCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// This stub ignores defStyleAttr, which AndroidX applies.
        /// </summary>
        public LinearLayoutCompat(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Toolbar : FrameLayout
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { Title = DeviceRuntime.ResolveText(LayoutXml.Get(attrs, "title")); }
        public string Title { get; set; }
        public void SetNavigationIcon(int resId) { }
        /// <summary>
        /// Nothing in this stub raises this event, unlike AndroidX, where tapping the navigation
        /// icon raises it.
        /// </summary>
        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        public class NavigationClickEventArgs : EventArgs { }
    }
}
