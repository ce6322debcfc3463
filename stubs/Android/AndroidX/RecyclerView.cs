// Stand-in for AndroidX.RecyclerView (AndroidX.RecyclerView.Widget), written from this app's calls.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>
    /// Shows every item of its adapter as a child view (no recycling): after the adapter or layout manager is
    /// set, or the adapter reports a change, a layout pass queued on the UI thread creates and binds the rows.
    /// </summary>
    public class RecyclerView : ViewGroup
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        private Adapter adapter;
        private LayoutManager layout;
        private bool layoutPosted;
        internal readonly List<ViewHolder> Holders = new List<ViewHolder>();

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Any non-empty layoutManager attribute gives a vertical LinearLayoutManager here,
            // whereas AndroidX instantiates the class the attribute names, such as a
            // GridLayoutManager.
            if (!string.IsNullOrEmpty(attrs?.GetAttributeValue("http://schemas.android.com/apk/res-auto", "layoutManager")))
                layout = new LinearLayoutManager(context);
        }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs) { }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Adapter GetAdapter() => adapter;
        public void SetAdapter(Adapter adapter)
        {
            this.adapter?.Views.Remove(this);
            this.adapter = adapter;
            adapter?.Views.Add(this);
            RequestRows();
        }

        public LayoutManager GetLayoutManager() => layout;
        public void SetLayoutManager(LayoutManager layout) { this.layout = layout; RequestRows(); }
        public void SetHasFixedSize(bool hasFixedSize) { }
        public bool NestedScrollingEnabled { get; set; } = true;
        /// <summary>
        /// Does nothing here; AndroidX scrolls the list to bring the item into view.
        /// </summary>
        public void ScrollToPosition(int position) { }
        public void SmoothScrollToPosition(int position) { }
        /// <summary>
        /// Returns a holder for every in-range position because each item gets a view, whereas
        /// AndroidX returns null for items not currently laid out.
        /// </summary>
        public ViewHolder FindViewHolderForAdapterPosition(int position) => position >= 0 && position < Holders.Count ? Holders[position] : null;

        /// <summary>The drag-and-drop helper attached to this list, which the device's drag gesture goes through.</summary>
        public ItemTouchHelper TouchHelper { get; internal set; }

        internal void RequestRows()
        {
            if (layoutPosted)
                return;
            layoutPosted = true;
            DeviceRuntime.Post(() =>
            {
                layoutPosted = false;
                RemoveAllViews();
                Holders.Clear();
                if (adapter == null || layout == null)
                    return;
                for (var i = 0; i < adapter.ItemCount; i++)
                {
                    var type = adapter.GetItemViewType(i);
                    var holder = adapter.OnCreateViewHolder(this, type);
                    holder.Position = i;
                    holder.ItemViewType = type;
                    adapter.OnBindViewHolder(holder, i);
                    Holders.Add(holder);
                    AddView(holder.ItemView);
                }
            });
        }

        internal void Rebind(int position)
        {
            if (layoutPosted || adapter == null || position < 0 || position >= Holders.Count)
            {
                RequestRows();
                return;
            }
            DeviceRuntime.Post(() => { if (position < Holders.Count) adapter.OnBindViewHolder(Holders[position], position); });
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Views = new List<RecyclerView>();

            protected Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => -1;
            public bool HasStableIds { get; set; }

            private void Changed() { foreach (var view in Views) view.RequestRows(); }
            public void NotifyDataSetChanged() => Changed();
            public void NotifyItemChanged(int position) { foreach (var view in Views) view.Rebind(position); }
            /// <summary>
            /// The payload is dropped and the row is rebound through the two-argument
            /// OnBindViewHolder, whereas AndroidX passes the payload on in the payloads list.
            /// </summary>
            public void NotifyItemChanged(int position, Java.Lang.Object payload) => NotifyItemChanged(position);
            /// <summary>
            /// Insertions, removals, moves and range changes each rebuild every row in one queued
            /// pass, whereas AndroidX updates and animates only the affected rows.
            /// </summary>
            public void NotifyItemInserted(int position) => Changed();
            public void NotifyItemRemoved(int position) => Changed();
            public void NotifyItemMoved(int fromPosition, int toPosition) => Changed();
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Changed();
            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Changed();
            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Changed();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null"); }
            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public View ItemView { get; }
            public int Position { get; internal set; } = -1;
            public int AdapterPosition => Position;
            public int LayoutPosition => Position;
            public int BindingAdapterPosition => Position;
            public int ItemViewType { get; internal set; }
            public bool IsRecyclable { get; set; } = true;
            public void SetIsRecyclable(bool recyclable) => IsRecyclable = recyclable;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            protected LayoutManager() { }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }

        public int Orientation { get; set; }
        public bool ReverseLayout { get; set; }
        public void ScrollToPositionWithOffset(int position, int offset) { }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) { SpanCount = spanCount; }
        public int SpanCount { get; set; }
    }

    /// <summary>
    /// Drag to reorder: the device's drag gesture (the host's drag command) moves a row one place at a time through
    /// the callback's OnMove, as the real helper does while the finger passes the rows, then calls ClearView.
    /// </summary>
    public class ItemTouchHelper : Java.Lang.Object
    {
        public const int Up = 1, Down = 2, Left = 4, Right = 8;
        private readonly Callback callback;
        private RecyclerView attached;

        public ItemTouchHelper(Callback callback) { this.callback = callback; }

        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            attached = recyclerView;
            recyclerView.TouchHelper = this;
        }

        /// <summary>The app starts a drag from a handle; the gesture itself comes from the device.</summary>
        public void StartDrag(RecyclerView.ViewHolder viewHolder) { }

        /// <summary>Drags row from to position to; false when the callback refuses a step.</summary>
        public bool Drag(int from, int to)
        {
            var holder = attached.FindViewHolderForAdapterPosition(from);
            if (holder == null || attached.FindViewHolderForAdapterPosition(to) == null)
                return false;
            for (var step = from < to ? 1 : -1; from != to; from += step)
            {
                var target = attached.FindViewHolderForAdapterPosition(from + step);
                if (!callback.OnMove(attached, holder, target))
                    return false;
                holder.Position = from + step;
                target.Position = from;
                attached.Holders[from] = target;
                attached.Holders[from + step] = holder;
            }
            callback.ClearView(attached, holder);
            return true;
        }

        public abstract class Callback : Java.Lang.Object
        {
            /// <summary>
            /// Drag flags go to bit 16 and swipe flags stay unshifted, whereas AndroidX also puts
            /// swipe flags at bit 8 and both sets in the low byte. For an Up drag and a Right swipe
            /// this gives 0x10008, where AndroidX gives 0x10809.
            /// </summary>
            public static int MakeMovementFlags(int dragFlags, int swipeFlags) => dragFlags << 16 | swipeFlags;
            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);
            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);
            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);
            public virtual bool IsLongPressDragEnabled => true;
            public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) { }
        }
    }
}
