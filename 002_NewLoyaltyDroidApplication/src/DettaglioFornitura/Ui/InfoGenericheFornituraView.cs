/*
 * A header block that shows an address and an optional description, colored from the section's
 * colori. The description line and its separator are shown or hidden together, depending on
 * whether descrizione is null or empty. When colori is present, the background, the separator and
 * both texts take colors converted through Tools.GetColor; otherwise the colors from the inflated
 * layout stay.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class InfoGenericheFornituraView : LinearLayout
    {
        private TextView addressTv;
        private View separatorView;
        private TextView subtitleTv;

        public InfoGenericheFornituraView(Context context) : base(context)
        {
            Initialize(context);
        }

        public InfoGenericheFornituraView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_info_generiche_fornitura, this, true);

            InitUiRefs();
        }

        private void InitUiRefs()
        {
            addressTv = FindViewById<TextView>(Resource.Id.addressTv);
            separatorView = FindViewById<View>(Resource.Id.separatorView);
            subtitleTv = FindViewById<TextView>(Resource.Id.subtitleTv);
        }

        public void PopulateView(SectionIndirizzoDescrizione infoGeneriche)
        {
            // The subtitle and the separator use the same test, so the separator never shows
            // without the description.
            subtitleTv.Visibility = string.IsNullOrEmpty(infoGeneriche.descrizione)? ViewStates.Gone : ViewStates.Visible;
            separatorView.Visibility = string.IsNullOrEmpty(infoGeneriche.descrizione) ? ViewStates.Gone : ViewStates.Visible;
            addressTv.Text = infoGeneriche?.indirizzo;
            subtitleTv.Text = infoGeneriche?.descrizione;

            if (infoGeneriche != null && infoGeneriche.colori != null)
            {
                // This sets the background color of the whole view, not of a single child.
                this.SetBackgroundColor(Tools.GetColor(infoGeneriche.colori.coloreSfondoHeader));
                separatorView.SetBackgroundColor(Tools.GetColor(infoGeneriche.colori.coloreLine));
                addressTv.SetTextColor(Tools.GetColor(infoGeneriche.colori.coloreIndirizzo));
                subtitleTv.SetTextColor(Tools.GetColor(infoGeneriche.colori.coloreDescrizione));
            }

        }
    }
}
