/*
 * Binds rows given as string arrays: index 0 goes to the title, 1 to the detail and 2 to the note
 * of item_subscription_row. Each text that ends up null or empty is hidden. A tap calls the
 * optional callback with the row's adapter position. StoricoEBoxAdapter reuses RowHolder for its
 * non-card rows.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    /// <summary>
    /// Rows of the subscription pages (plans, plan history, e-box movements): a title, a detail and a
    /// note, each hidden when empty; a tap reports the row's position when a listener is given.
    /// </summary>
    public class PianiSubscriptionAdapter : RecyclerView.Adapter
    {
        private readonly List<string[]> rows;
        private readonly Action<int> onRowClicked;

        public PianiSubscriptionAdapter(List<string[]> rows, Action<int> onRowClicked)
        {
            this.rows = rows;
            this.onRowClicked = onRowClicked;
        }

        /// <summary>
        /// rows must not be null here.
        /// </summary>
        public override int ItemCount => rows.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var holder = new RowHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_subscription_row, parent, false));
            // Attached once per holder. AdapterPosition is read at tap time, so a reused holder
            // reports its current row, or -1 (RecyclerView.NoPosition) while it has none.
            holder.ItemView.Click += (sender, e) => onRowClicked?.Invoke(holder.AdapterPosition);
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as RowHolder).Bind(rows[position]);
        }

        public class RowHolder : RecyclerView.ViewHolder
        {
            private readonly TextView[] texts;

            public RowHolder(View itemView) : base(itemView)
            {
                texts = new[] { itemView.FindViewById<TextView>(Resource.Id.row_title_tv), itemView.FindViewById<TextView>(Resource.Id.row_detail_tv), itemView.FindViewById<TextView>(Resource.Id.row_note_tv) };
            }

            public void Bind(string[] row)
            {
                for (int i = 0; i < texts.Length; i++)
                {
                    // For example, {"Gennaio"} shows the title and hides the detail and the note;
                    // elements past the third are not shown.
                    texts[i].Text = i < row.Length ? row[i] : null;
                    texts[i].Visibility = string.IsNullOrEmpty(texts[i].Text) ? ViewStates.Gone : ViewStates.Visible;
                }
            }
        }
    }
}
