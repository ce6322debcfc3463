/*
 * Fills the news page menu in a RecyclerView from ItemNovita rows that share one layout. Bind
 * switches between the header text and the row container according to the item type, and the click
 * handler filters out headers before calling the listener. The holder keeps the last bound item
 * because RecyclerView reuses holders, so a tap reports what the row shows now.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Novita;

namespace NewLoyalty.Droid.Application.Novita.Adapters
{
    /// <summary>
    /// Menu rows of the news page: a header row shows its text as a section title, the other rows
    /// show their text with the "new" badge when flagged and are reported to the listener.
    /// A null list counts as empty.
    /// </summary>
    public class NovitaListAdapter : RecyclerView.Adapter
    {
        private readonly List<ItemNovita> list;
        private readonly INovitaListListener listener;

        public NovitaListAdapter(List<ItemNovita> list, INovitaListListener listener)
        {
            this.list = list;
            this.listener = listener;
        }

        public override int ItemCount => list?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as NovitaHolder).Bind(list[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Every row, header or not, uses row_novita, so one view type is enough and Bind picks
            // which part to show.
            return new NovitaHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_novita, parent, false), listener);
        }

        public interface INovitaListListener
        {
            void OnItemClick(ItemNovita item);
        }

        public class NovitaHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly TextView headerTv, titleTv, newsTv;
            private readonly View rowContainer;
            private readonly INovitaListListener listener;
            private ItemNovita model;

            public NovitaHolder(View itemView, INovitaListListener listener) : base(itemView)
            {
                this.listener = listener;
                itemView.SetOnClickListener(this);
                headerTv = itemView.FindViewById<TextView>(Resource.Id.headerTv);
                rowContainer = itemView.FindViewById<View>(Resource.Id.rowContainer);
                titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
                newsTv = itemView.FindViewById<TextView>(Resource.Id.newsTv);
            }

            public void Bind(ItemNovita item)
            {
                model = item;
                // A null item is not a header, because null differs from TypeNovita.header, so it
                // shows as a plain row with empty text.
                bool isHeader = item?.type == TypeNovita.header;
                headerTv.Visibility = isHeader ? ViewStates.Visible : ViewStates.Gone;
                rowContainer.Visibility = isHeader ? ViewStates.Gone : ViewStates.Visible;
                // desc goes into both views, and only the one made visible above is seen.
                headerTv.Text = item?.desc;
                titleTv.Text = item?.desc;
                // The badge needs a non-header row with the novita flag set; a null item hides it.
                newsTv.Visibility = !isHeader && item != null && item.novita ? ViewStates.Visible : ViewStates.Gone;
            }

            public void OnClick(View v)
            {
                // model is null until the first Bind, so a tap on an unbound row is also ignored.
                if (model != null && model.type != TypeNovita.header)
                {
                    listener?.OnItemClick(model);
                }
            }
        }
    }
}
