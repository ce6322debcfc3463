using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.QRCode.Model;

namespace NewLoyalty.Droid.Application.Novita.Adapters
{
    /// <summary>
    /// The rows of a QR-coded bill (its summary, the payment history): a header shows its title, a
    /// row its label and value (bold when asked), a line a separator; a space shows nothing.
    /// </summary>
    public class DettaglioQRCodeListAdapter : RecyclerView.Adapter
    {
        private readonly List<SezioneDettaglioStorico> list;

        public DettaglioQRCodeListAdapter(List<SezioneDettaglioStorico> list)
        {
            this.list = list;
        }

        public override int ItemCount => list?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as RowHolder).Bind(list[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new RowHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_bolletta_rateizzata, parent, false));
        }

        public class RowHolder : RecyclerView.ViewHolder
        {
            private readonly TextView leftTv, rightTv;
            private readonly View rowContainer, separatorView;

            public RowHolder(View itemView) : base(itemView)
            {
                rowContainer = itemView.FindViewById<View>(Resource.Id.rowContainer);
                leftTv = itemView.FindViewById<TextView>(Resource.Id.leftTv);
                rightTv = itemView.FindViewById<TextView>(Resource.Id.rightTv);
                separatorView = itemView.FindViewById<View>(Resource.Id.separatorView);
            }

            public void Bind(SezioneDettaglioStorico item)
            {
                var row = item as RowDetail;
                bool isRow = item?.tipoSezione == TipoSezione.ROW || item?.tipoSezione == TipoSezione.HEADER;
                rowContainer.Visibility = isRow ? ViewStates.Visible : ViewStates.Gone;
                separatorView.Visibility = item?.tipoSezione == TipoSezione.LINE ? ViewStates.Visible : ViewStates.Gone;
                leftTv.Text = row?.title ?? (item as RowHeader)?.title;
                rightTv.Text = row?.desc;
                var style = item?.tipoSezione == TipoSezione.HEADER || row?.isBold == true ? TypefaceStyle.Bold : TypefaceStyle.Normal;
                leftTv.SetTypeface(null, style);
                rightTv.SetTypeface(null, style);
            }
        }
    }
}
