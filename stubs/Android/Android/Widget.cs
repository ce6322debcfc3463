// Stand-in for Mono.Android (Android.Widget, Android.Database), written from this app's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
        public virtual void OnInvalidated() { }
    }
}

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public enum ToastLength { Short = 0, Long = 1 }

    public enum LayoutRules
    {
        LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11,
        AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15,
    }

    /// <summary>A toast is recorded on the device and listed on its screen while it lasts.</summary>
    public class Toast : Java.Lang.Object
    {
        private readonly string text;
        private readonly ToastLength duration;
        private Toast(string text, ToastLength duration) { this.text = text; this.duration = duration; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);
        public static Toast MakeText(Context context, ICharSequence text, ToastLength duration) => new Toast(text?.ToString(), duration);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId), duration);
        public void Show()
        {
            DeviceRuntime.CheckUiThread("Can't toast on a thread that has not called Looper.prepare()");
            DeviceRuntime.AddEvent("toast", text, duration == ToastLength.Long ? 3.5 : 2);
        }
        /// <summary>
        /// Cancel does nothing in this stub, while Android hides a toast that is showing.
        /// </summary>
        public void Cancel() { }
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
    }

    public class TextView : View
    {
        private ICharSequence text = new Java.Lang.String("");
        private readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        private IInputFilter[] filters = new IInputFilter[0];

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { ApplyText(attrs); }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { ApplyText(attrs); }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        private void ApplyText(IAttributeSet attrs)
        {
            Hint = DeviceRuntime.ResolveText(LayoutXml.Get(attrs, "hint"));
            if (int.TryParse(LayoutXml.Get(attrs, "maxLength"), out var max))
                filters = new IInputFilter[] { new InputFilterLengthFilter(max) };
            var value = LayoutXml.Get(attrs, "text");
            if (value != null)
                text = new Java.Lang.String(DeviceRuntime.ResolveText(value));
        }

        public string Text { get => text.ToString(); set => TextFormatted = new Java.Lang.String(value ?? ""); }

        /// <summary>Setting the text tells the TextChanged/AfterTextChanged handlers and the text watchers.</summary>
        public ICharSequence TextFormatted
        {
            get => text;
            set
            {
                CheckThread();
                value ??= new Java.Lang.String("");
                // Only length filters are applied here, cutting the text to their Max characters.
                // Android runs every filter set on the view over the new text, so any other
                // IInputFilter has no effect in this stub.
                foreach (var filter in filters.OfType<InputFilterLengthFilter>())
                    if (value.Length() > filter.Max)
                        value = value.SubSequenceFormatted(0, filter.Max);
                var old = text;
                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length(), value.Length()));
                foreach (var w in watchers.ToList()) w.BeforeTextChanged(old, 0, old.Length(), value.Length());
                text = value;
                OnTextChanged(value, 0, old.Length(), value.Length());
                TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, old.Length(), value.Length()));
                foreach (var w in watchers.ToList()) w.OnTextChanged(value, 0, old.Length(), value.Length());
                // Watchers get a fresh copy of the text, so edits they make to it never reach the
                // view. In an Android EditText the Editable passed is the view's own text, and
                // changing it changes the field.
                var editable = new SpannableStringBuilder(value.ToString());
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
                foreach (var w in watchers.ToList()) w.AfterTextChanged(editable);
            }
        }

        protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);
        public void RemoveTextChangedListener(ITextWatcher watcher) => watchers.Remove(watcher);

        public void SetText(string text, BufferType type) => Text = text;
        public void SetText(int resid) => Text = Context.GetString(resid);
        public string Hint { get; set; }
        public string Error { get; set; }
        /// <summary>
        /// The icon is ignored and the error is only stored. Android shows the message and the icon
        /// on the field.
        /// </summary>
        public void SetError(string error, Drawable icon) => Error = error;
        public int Length() => text.Length();
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public void SetTextColor(Color color) => CurrentTextColor = color;
        public void SetLinkTextColor(Color color) { }
        public void SetHighlightColor(Color color) { }
        public float TextSize { get; set; } = 14f;
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public GravityFlags Gravity { get; set; }
        public Typeface Typeface { get; set; } = Typeface.Default;
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);
        public PaintFlags PaintFlags { get; set; }
        public TextPaint Paint { get; } = new TextPaint();
        public IMovementMethod MovementMethod { get; set; }
        public bool LinksClickable { get; set; } = true;
        public Layout Layout => new Layout();
        /// <summary>
        /// Compound drawables are dropped here, so this is plain padding. Android adds the
        /// drawable's width and its padding.
        /// </summary>
        public int TotalPaddingLeft => PaddingLeft;
        public int TotalPaddingTop => PaddingTop;
        public InputTypes InputType { get; set; }
        public void SetFilters(IInputFilter[] filters) => this.filters = filters ?? new IInputFilter[0];
        /// <summary>
        /// These setters do nothing in this stub, where Android changes how the text is laid out or
        /// drawn.
        /// </summary>
        public void SetMaxLines(int maxLines) { }
        public void SetSingleLine(bool singleLine) { }
        public void SetAllCaps(bool allCaps) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { }
        public ActionMode.ICallback CustomSelectionActionModeCallback { get; set; }

        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int SelectionStart { get; private set; }
        /// <summary>
        /// The stub keeps a single cursor position, so a selected range is never held. Android
        /// tracks start and end separately.
        /// </summary>
        public int SelectionEnd => SelectionStart;
        /// <summary>
        /// Any index is accepted here, while Android throws IndexOutOfBoundsException for an index
        /// beyond the text's length.
        /// </summary>
        public void SetSelection(int index) => SelectionStart = index;
        /// <summary>
        /// Each read builds a new copy of Text, so writing to it leaves the field unchanged.
        /// Android returns the field's own Editable instead.
        /// </summary>
        public IEditable EditableText => new SpannableStringBuilder(Text);
    }

    public abstract class CompoundButton : Button
    {
        private bool isChecked;
        private bool broadcasting;

        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { isChecked = LayoutXml.Get(attrs, "checked") == "true"; }
        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                if (broadcasting)
                    return;
                broadcasting = true;
                try
                {
                    (Parent as RadioGroup)?.ChildChecked(this);
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                }
                finally { broadcasting = false; }
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public virtual void Toggle() => Checked = !Checked;
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public override void Toggle() { if (!Checked) Checked = true; }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var src = LayoutXml.Get(attrs, "src");
            if (!string.IsNullOrEmpty(src))
                Drawable = new GradientDrawable { ResourceId = DeviceRuntime.ResolveReference(src) };
        }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Drawable Drawable { get; private set; }
        public void SetImageResource(int resId) => Drawable = resId == 0 ? null : new GradientDrawable { ResourceId = resId };
        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
        /// <summary>
        /// The bitmap's pixels are not kept, only a placeholder drawable. Android wraps the bitmap
        /// in a BitmapDrawable.
        /// </summary>
        public void SetImageBitmap(Bitmap bitmap) => Drawable = bitmap == null ? null : new GradientDrawable();
        public void SetColorFilter(Color color) { }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Max = int.TryParse(LayoutXml.Get(attrs, "max"), out var max) ? max : 100;
            Progress = int.TryParse(LayoutXml.Get(attrs, "progress"), out var progress) ? progress : 0;
        }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int Max { get; set; } = 100;
        public int Progress { get; set; }
        public bool Indeterminate { get; set; }
        /// <summary>
        /// Progress is stored as given, with no clamping and no redraw. Android constrains it to
        /// the bar's range, so SetProgress(150) on a Max of 100 gives 100 there and 150 here.
        /// </summary>
        public virtual void SetProgress(int progress, bool animate) => Progress = progress;
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context) { }
        protected AbsSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int ThumbOffset { get; set; }
        public void SetThumb(Drawable thumb) { }
    }

    public class SeekBar : AbsSeekBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Space : View
    {
        public Space(Context context) : base(context) { }
        public Space(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => LayoutXml.ReadLayoutParams(new LayoutParams(0, 0), attrs);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = LayoutXml.Get(attrs, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Orientation Orientation { get; set; }
        public float WeightSum { get; set; }
        public void SetGravity(GravityFlags gravity) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            var p = (LayoutParams)LayoutXml.ReadLayoutParams(new LayoutParams(0, 0), attrs);
            p.Weight = float.TryParse(LayoutXml.Get(attrs, "layout_weight"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var w) ? w : 0;
            return p;
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public GravityFlags Gravity { get; set; }
            public float Weight { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => LayoutXml.ReadLayoutParams(new LayoutParams(0, 0), attrs);

        public new class LayoutParams : MarginLayoutParams
        {
            private readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public void AddRule(LayoutRules verb) => rules[verb] = -1;
            public void AddRule(LayoutRules verb, int subject) => rules[verb] = subject;
            public void RemoveRule(LayoutRules verb) => rules.Remove(verb);
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// The view jumps at once with no animation, where Android scrolls smoothly.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
        /// <summary>
        /// Nothing scrolls and the answer is fixed at true. Android scrolls to the top or bottom
        /// edge and reports whether it moved.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) => true;
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
    }

    public enum FocusSearchDirection { Up = 33, Down = 130 }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int CheckedRadioButtonId => Children.OfType<RadioButton>().FirstOrDefault(r => r.Checked)?.Id ?? -1;
        /// <summary>
        /// Android treats an id of -1 as ClearCheck. This stub has no such case and looks the id up
        /// as a view.
        /// </summary>
        public void Check(int id) => (FindViewById(id) as RadioButton).Checked = true;
        /// <summary>
        /// Unchecking each button reaches ChildChecked, which returns early for an unchecked
        /// button, so the group's CheckedChange never fires here. Android's clearCheck reports a
        /// checked id of -1.
        /// </summary>
        public void ClearCheck() { foreach (var r in Children.OfType<RadioButton>()) r.Checked = false; }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        internal void ChildChecked(CompoundButton button)
        {
            if (!button.Checked)
                return;
            foreach (var other in Children.OfType<RadioButton>().Where(r => r != button))
                other.Checked = false;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(button.Id));
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }
    }

    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter { }

    public interface IFilterable : IJavaObject
    {
        Filter Filter { get; }
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        private readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual bool IsEmpty => Count == 0;
        public void RegisterDataSetObserver(DataSetObserver observer) => observers.Add(observer);
        public void UnregisterDataSetObserver(DataSetObserver observer) => observers.Remove(observer);
        public void NotifyDataSetChanged() { foreach (var o in observers.ToList()) o.OnChanged(); }
        public void NotifyDataSetInvalidated() { foreach (var o in observers.ToList()) o.OnInvalidated(); }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter() { }
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Wrap(this[position]);
    }

    public class FilterResults : Java.Lang.Object
    {
        public int Count { get; set; }
        public Java.Lang.Object Values { get; set; }
    }

    /// <summary>Filters an adapter: PerformFiltering then PublishResults, queued on the UI thread.</summary>
    public abstract class Filter : Java.Lang.Object
    {
        protected Filter() { }
        protected Filter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected abstract FilterResults PerformFiltering(ICharSequence constraint);
        protected abstract void PublishResults(ICharSequence constraint, FilterResults results);
        public virtual ICharSequence ConvertResultToStringFormatted(Java.Lang.Object resultValue) => new Java.Lang.String(resultValue?.ToString() ?? "");
        /// <summary>
        /// Both steps run together on the UI thread through Post. Android runs PerformFiltering on
        /// a worker thread and only PublishResults on the UI thread, and it drops requests
        /// overtaken by a newer one.
        /// </summary>
        public void InvokeFilter(ICharSequence constraint) => DeviceRuntime.Post(() => PublishResults(constraint, PerformFiltering(constraint)));
        public void InvokeFilter(string constraint) => InvokeFilter(new Java.Lang.String(constraint));
    }

    /// <summary>Shows its adapter's items as child views, rebuilt after the adapter is set or changes.</summary>
    public abstract class AdapterView : ViewGroup
    {
        private bool rebuildPosted;
        private Observer observer;

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public int SelectedItemPosition { get; private set; } = -1;
        internal abstract IAdapter RawAdapter { get; }
        internal virtual bool ShowsRows => true;

        protected void AdapterChanged(IAdapter old, IAdapter adapter)
        {
            observer ??= new Observer(this);
            old?.UnregisterDataSetObserver(observer);
            adapter?.RegisterDataSetObserver(observer);
            Rebuild();
        }

        internal void Rebuild()
        {
            if (rebuildPosted)
                return;
            rebuildPosted = true;
            DeviceRuntime.Post(() =>
            {
                rebuildPosted = false;
                RemoveAllViews();
                var adapter = RawAdapter;
                if (adapter == null || !ShowsRows)
                    return;
                // Every row is built at once, and convertView is always null, so no view is
                // recycled. Android's lists build only the rows on screen and pass back old ones
                // for reuse.
                for (var i = 0; i < adapter.Count; i++)
                    AddView(adapter.GetView(i, null, this));
            });
        }

        /// <summary>A tap on row N: ItemClick for lists, selection for spinners.</summary>
        internal virtual void TapRow(int position)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, GetChildAt(position), position, RawAdapter.GetItemId(position)));
        }

        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            // The event fires at once on every call, with the position passed as the id. Android
            // reports the adapter's item id and calls the listener later, and only when the
            // selection changes.
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(position), position, position));
        }

        public Java.Lang.Object SelectedItem => SelectedItemPosition < 0 ? null : RawAdapter?.GetItem(SelectedItemPosition);

        private sealed class Observer : DataSetObserver
        {
            private readonly AdapterView view;
            public Observer(AdapterView view) { this.view = view; }
            public override void OnChanged() => view.Rebuild();
            public override void OnInvalidated() => view.Rebuild();
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        private T adapter;
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public T Adapter
        {
            get => adapter;
            set { var old = adapter; adapter = value; AdapterChanged(old, value); }
        }

        internal override IAdapter RawAdapter => adapter;
    }

    public class ListView : AdapterView<IListAdapter>
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Spinner : AdapterView<ISpinnerAdapter>, IDialogInterfaceOnClickListener
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual void OnClick(IDialogInterface dialog, int which) => SetSelection(which);
        internal override void TapRow(int position) => SetSelection(position);
    }

    /// <summary>An edit field whose adapter's items show as rows (its drop-down) after typing, while there are any.</summary>
    public class AutoCompleteTextView : EditText
    {
        private IListAdapter adapter;
        internal bool PopupShowing;

        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int Threshold { get; set; } = 2;
        public bool IsPerformingCompletion { get; private set; }
        public IListAdapter Adapter { get => adapter; set => adapter = value; }
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        protected override void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            if (IsPerformingCompletion)
                return;
            PopupShowing = text.Length() >= Threshold;
            if (PopupShowing && adapter is IFilterable filterable)
                filterable.Filter?.InvokeFilter(text);
        }

        public void DismissDropDown() => PopupShowing = false;

        /// <summary>Picks row N of the drop-down: writes its text into the field, then ItemClick.</summary>
        internal void TapRow(int position)
        {
            var item = adapter.GetItem(position);
            IsPerformingCompletion = true;
            // The cursor is left where it was. Android's completion moves it to the end of the
            // replaced text.
            try { Text = (adapter as IFilterable)?.Filter?.ConvertResultToStringFormatted(item).ToString() ?? item?.ToString() ?? Text; }
            finally { IsPerformingCompletion = false; }
            PopupShowing = false;
            // Parent and view are null here. Android passes the drop-down's list and the tapped
            // row.
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, null, position, adapter.GetItemId(position)));
        }
    }
}
