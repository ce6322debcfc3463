/*
 * Row view for a detail list: it inflates its cell layout into itself, keeps the two text views
 * and the separator, and PopulateView fills them from one RowDetail, with the row's section type
 * choosing between text, blank space and a dividing line.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.QRCode.Model;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class DettaglioStoricoItemView : LinearLayout
    {
        private TextView leftTv;
        private TextView rightTv;
        private View separator;

        public DettaglioStoricoItemView(Context context) : base(context)
        {
            Initialize(context);
        }

        public DettaglioStoricoItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public DettaglioStoricoItemView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // Inflating with attachToRoot true makes this LinearLayout the parent of the cell, so
            // the FindViewById lookups in InitUiRefs search the inflated content.
            LayoutInflater.From(base.Context).Inflate(Resource.Layout.cell_dettaglio_fornitura, this, true);
            InitUiRefs();
        }

        private void InitUiRefs()
        {
            leftTv = FindViewById<TextView>(Resource.Id.dettaglio_storico_left_tv);
            rightTv = FindViewById<TextView>(Resource.Id.dettaglio_storico_right_tv);
            separator =  FindViewById<View>(Resource.Id.separator1);

        }

        /// <summary>
        /// SPACE rows get empty texts, LINE rows show the separator and every other type hides it;
        /// isBold only adds bold to the right text, so a false value leaves whatever typeface the
        /// view already had.
        /// </summary>
        public void PopulateView(RowDetail model)
        {
            leftTv.Text = model.tipoSezione != TipoSezione.SPACE ? model?.title : "";
            rightTv.Text = model.tipoSezione != TipoSezione.SPACE ? model?.desc : "";
            separator.Visibility = model.tipoSezione == TipoSezione.LINE ? ViewStates.Visible : ViewStates.Gone;

            if (model.isBold)
            {
                rightTv.SetTypeface(rightTv.Typeface, TypefaceStyle.Bold);
            }
        }
    }
}
