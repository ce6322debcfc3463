/*
 * Lists supply cards for reordering and keeps their order in the very list passed in, so the
 * caller reads the new order from its own list. A drag starts only from a row's handle: the touch
 * handler passes the holder to startDrag. DragCallback, which turns long-press dragging off, turns
 * each step of the drag into Move, which shifts the card and notifies the recycler view.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.Droid.Application.Home.Adapters
{
    /// <summary>
    /// The supply cards to put in order: alias and address per row; touching a row's handle starts
    /// dragging it, and each move swaps the row in the list the adapter was given.
    /// </summary>
    public class OrderCardListAdapter : RecyclerView.Adapter
    {
        private readonly List<Card> list;
        private readonly StartDragListener startDrag;

        public OrderCardListAdapter(List<Card> list, StartDragListener startDrag)
        {
            this.list = list;
            this.startDrag = startDrag;
        }

        /// <summary>
        /// A null list counts as empty.
        /// </summary>
        public override int ItemCount => list?.Count ?? 0;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var holder = new OrderCardHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_order_card, parent, false));
            // The handler is attached once per created holder, not at each bind, so recycled rows
            // do not stack handlers.
            holder.DragIv.Touch += (sender, e) =>
            {
                // Only the press starts the drag; the later moves of the same gesture are left to
                // ItemTouchHelper.
                if (e.Event.Action == MotionEventActions.Down)
                    startDrag?.Invoke(holder);
                // Handled stays false, so the touch is still delivered normally.
                e.Handled = false;
            };
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var row = (OrderCardHolder)holder;
            row.AliasTv.Text = list[position].GetAlias;
            row.AddressTv.Text = list[position].GetIndirizzo;
        }

        /// <summary>
        /// Move shifts the card rather than swapping it: the card is removed and reinserted, and
        /// the cards in between move by one. For example, in [A,B,C] a move from 0 to 2 gives
        /// [B,C,A], and a move from 1 to 0 gives [B,A,C].
        /// </summary>
        public void Move(int from, int to)
        {
            var card = list[from];
            list.RemoveAt(from);
            list.Insert(to, card);
            NotifyItemMoved(from, to);
        }

        /// <summary>
        /// Rows move up and down while dragged; nothing is swiped away.
        /// </summary>
        public class DragCallback : ItemTouchHelper.Callback
        {
            private readonly OrderCardListAdapter adapter;

            public DragCallback(OrderCardListAdapter adapter)
            {
                this.adapter = adapter;
            }

            /// <summary>
            /// Dragging begins only through startDrag from the handle, never from a long press
            /// anywhere on the row.
            /// </summary>
            public override bool IsLongPressDragEnabled => false;

            public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
            {
                // Up and down are allowed for dragging and zero is given for swiping, so a row can
                // never be swiped.
                return MakeMovementFlags(ItemTouchHelper.Up | ItemTouchHelper.Down, 0);
            }

            public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
            {
                adapter.Move(viewHolder.AdapterPosition, target.AdapterPosition);
                // Returning true tells ItemTouchHelper the move was done, so it keeps tracking the
                // dragged row at its new position.
                return true;
            }

            public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction) { }
        }

        private class OrderCardHolder : RecyclerView.ViewHolder
        {
            public TextView AliasTv { get; }
            public TextView AddressTv { get; }
            public ImageView DragIv { get; }

            public OrderCardHolder(View itemView) : base(itemView)
            {
                AliasTv = itemView.FindViewById<TextView>(Resource.Id.row_order_alias_tv);
                AddressTv = itemView.FindViewById<TextView>(Resource.Id.row_order_address_tv);
                DragIv = itemView.FindViewById<ImageView>(Resource.Id.row_order_drag_iv);
            }
        }
    }
}
