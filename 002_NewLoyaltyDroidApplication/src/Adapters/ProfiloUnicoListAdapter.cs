/*
 * Feeds a RecyclerView from a list of profile items. OnCreateViewHolder inflates one
 * row_profilo_unico row per holder, and OnBindViewHolder passes the item at the row's position to
 * that holder. The holder then copies the item's title and description into its two text views.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Account.ProfiloUnico;

namespace NewLoyalty.Droid.Application.Adapters
{
    /// <summary>
    /// Login data of the single profile, one label and value per row.
    /// </summary>
    public class ProfiloUnicoListAdapter : RecyclerView.Adapter
    {
        private readonly List<ItemDatiProfiloUnico> list;

        public ProfiloUnicoListAdapter(List<ItemDatiProfiloUnico> list)
        {
            this.list = list;
        }

        /// <summary>
        /// A null list counts as empty, so the view shows no rows instead of throwing.
        /// </summary>
        public override int ItemCount => list?.Count ?? 0;

        /// <summary>
        /// The cast holds because OnCreateViewHolder only ever creates ProfiloHolder.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as ProfiloHolder).Bind(list[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new ProfiloHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_profilo_unico, parent, false));
        }

        public class ProfiloHolder : RecyclerView.ViewHolder
        {
            private readonly TextView titleTv, descrTv;

            public ProfiloHolder(View itemView) : base(itemView)
            {
                titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
                descrTv = itemView.FindViewById<TextView>(Resource.Id.descrTv);
            }

            public void Bind(ItemDatiProfiloUnico item)
            {
                // A null item in the list clears both texts instead of throwing.
                titleTv.Text = item?.title;
                descrTv.Text = item?.description;
            }
        }
    }
}
