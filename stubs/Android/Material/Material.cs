// Stand-in for Xamarin.Google.Android.Material (Google.Android.Material.*), written from this app's calls.
using System;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;

namespace Google.Android.Material.AppBar
{
    public class AppBarLayout : LinearLayout
    {
        public AppBarLayout(Context context) : base(context) { }
        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Always 0 here; the real layout reports how far its scrollable children can collapse.
        /// </summary>
        public int TotalScrollRange => 0;
        public event EventHandler<OffsetChangedEventArgs> OffsetChanged;
        /// <summary>
        /// Raises OffsetChanged at once with offset 0 for both expanding and collapsing, whereas
        /// the real layout animates and a collapsed bar reports a negative offset.
        /// </summary>
        public void SetExpanded(bool expanded) => OffsetChanged?.Invoke(this, new OffsetChangedEventArgs(0));

        public class OffsetChangedEventArgs : EventArgs
        {
            public OffsetChangedEventArgs(int verticalOffset) { VerticalOffset = verticalOffset; }
            public int VerticalOffset { get; }
        }
    }

    public class CollapsingToolbarLayout : FrameLayout
    {
        public CollapsingToolbarLayout(Context context) : base(context) { }
        public CollapsingToolbarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string Title { get; set; }
        public void SetCollapsedTitleTextAppearance(int resId) { }
        public void SetExpandedTitleTextAppearance(int resId) { }
        public void SetContentScrimColor(int color) { }
    }
}

namespace Google.Android.Material.Tabs
{
    public class TabLayout : HorizontalScrollView
    {
        private AndroidX.ViewPager.Widget.ViewPager pager;
        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int TabCount => pager?.Adapter?.Count ?? 0;
        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager) => pager = viewPager;
        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager, bool autoRefresh) => pager = viewPager;
    }
}

namespace Google.Android.Material.TextField
{
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Hint = DeviceRuntime.ResolveText(LayoutXml.Get(attrs, "hint")); }

        public string Hint { get; set; }
        public string Error { get; set; }
        public bool ErrorEnabled { get; set; }
        public bool HintEnabled { get; set; } = true;

        /// <summary>The edit field inside this layout.</summary>
        public EditText EditText => Find(this);

        private static EditText Find(ViewGroup group)
        {
            foreach (var child in Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt))
            {
                var found = child as EditText ?? (child is ViewGroup g ? Find(g) : null);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class TextInputEditText : AppCompatEditText
    {
        public TextInputEditText(Context context) : base(context) { }
        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Google.Android.Material.SwitchMaterial
{
    public class SwitchMaterial : SwitchCompat
    {
        public SwitchMaterial(Context context) : base(context) { }
        public SwitchMaterial(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Google.Android.Material.Switch
{
    public class MaterialSwitch : SwitchCompat
    {
        public MaterialSwitch(Context context) : base(context) { }
        public MaterialSwitch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
