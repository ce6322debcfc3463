/*
 * Shows the management entries of a supply as a RecyclerView list. Each position is cast to
 * SectionGestisci and bound into a row_gestisci holder. Each holder reports a tap anywhere on its
 * row to the shared IGestisciListListener, passing the model it last bound.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    /// <summary>
    /// Rows of the supply management section; every entry is a SectionGestisci and a tap on a row
    /// is reported to the listener.
    /// </summary>
    public class GestisciListAdapter : RecyclerView.Adapter
    {
        private readonly List<SezioneDettaglioFornitura> list;
        private readonly IGestisciListListener listener;

        public GestisciListAdapter(List<SezioneDettaglioFornitura> list, IGestisciListListener listener)
        {
            this.list = list;
            this.listener = listener;
        }

        /// <summary>
        /// A null list shows no rows.
        /// </summary>
        public override int ItemCount => list?.Count ?? 0;

        /// <summary>
        /// An entry that is not a SectionGestisci becomes null through the cast; Bind then shows an
        /// empty title and hides the subtitle.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as GestisciHolder).Bind(list[position] as SectionGestisci);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because RecyclerView adds the row view itself.
            return new GestisciHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_gestisci, parent, false), listener);
        }

        public interface IGestisciListListener
        {
            void OnItemClick(SectionGestisci item);
        }

        public class GestisciHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly TextView titleTv;
            private readonly TextView subTitleTv;
            private readonly IGestisciListListener listener;
            /// <summary>
            /// Replaced on every Bind, since holders are reused across positions; a tap reports
            /// whatever was bound last.
            /// </summary>
            private SectionGestisci model;

            public GestisciHolder(View itemView, IGestisciListListener listener) : base(itemView)
            {
                this.listener = listener;
                itemView.SetOnClickListener(this);
                titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
                subTitleTv = itemView.FindViewById<TextView>(Resource.Id.subTitleTv);
            }

            public void Bind(SectionGestisci item)
            {
                model = item;
                titleTv.Text = item?.title;
                subTitleTv.Text = item?.subTitle;
                // A null or empty subtitle is Gone, so the row shows only the title.
                subTitleTv.Visibility = string.IsNullOrEmpty(item?.subTitle) ? ViewStates.Gone : ViewStates.Visible;
            }

            public void OnClick(View v)
            {
                // With no listener the tap does nothing; a null model is passed on as null.
                listener?.OnItemClick(model);
            }
        }
    }
}
