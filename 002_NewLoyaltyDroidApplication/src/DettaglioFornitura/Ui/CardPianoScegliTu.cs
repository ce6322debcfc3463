/*
 * Shows one plan as a card inflated from a layout. Initialize, run by both constructors, inflates
 * the layout into this view and looks up the card and its three text views once. Each public
 * setter then changes a single one of those views, so all of them can be used right after
 * construction. Title, subtitle and time-slot texts are parsed as HTML into styled text, and
 * colours arrive as strings that Tools.GetColor turns into colour values.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    /// <summary>
    /// Card of a Scegli Tu plan: name, description and the plan's time slots (the presenters' HTML), with the background,
    /// elevation and colours the caller sets for its state.
    /// </summary>
    public class CardPianoScegliTu : LinearLayout
    {
        private CardView cardView;
        private TextView titleTv, subTitleTv, fasciaOrariaTv;

        public CardPianoScegliTu(Context context) : base(context)
        {
            Initialize();
        }

        public CardPianoScegliTu(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        private void Initialize()
        {
            // With attachToRoot true, the inflated views become children of this LinearLayout,
            // which is why FindViewById on this view finds them on the following lines.
            LayoutInflater.From(Context).Inflate(Resource.Layout.view_card_piano_scegli_tu, this, true);
            // The lookups are kept in fields, so the setters do not search the view tree on each
            // call.
            cardView = FindViewById<CardView>(Resource.Id.card);
            titleTv = FindViewById<TextView>(Resource.Id.titleTv);
            subTitleTv = FindViewById<TextView>(Resource.Id.subTitleTv);
            fasciaOrariaTv = FindViewById<TextView>(Resource.Id.fasciaOrariaTv);
        }

        public void SetTitle(string title)
        {
            // The string is parsed as HTML, so its tags show as styling rather than as literal
            // text.
            titleTv.TextFormatted = Tools.GetSpannedFromHtml(title);
        }

        public void SetTitleColor(string color)
        {
            titleTv.SetTextColor(Tools.GetColor(color));
        }

        public void SetSubTitle(string subTitle)
        {
            subTitleTv.TextFormatted = Tools.GetSpannedFromHtml(subTitle);
        }

        public void SetSubTitleColor(string color)
        {
            subTitleTv.SetTextColor(Tools.GetColor(color));
        }

        public void SetSubTitleBold(bool isBold)
        {
            // A null typeface with a style selects the default typeface in that style, so passing
            // false also removes a bold set earlier.
            subTitleTv.SetTypeface(null, isBold ? TypefaceStyle.Bold : TypefaceStyle.Normal);
        }

        public void SetFasciaOrariaDescription(string description)
        {
            fasciaOrariaTv.TextFormatted = Tools.GetSpannedFromHtml(description);
        }

        public void SetFasciaOrariaDescriptionColor(string color)
        {
            fasciaOrariaTv.SetTextColor(Tools.GetColor(color));
        }

        public void SetCardBackground(int drawableId)
        {
            // drawableId is a drawable resource id, and it replaces the card's current background.
            cardView.SetBackgroundResource(drawableId);
        }

        /// <summary>
        /// The elevation is given in dp.
        /// </summary>
        public void SetCardElevation(int elevation)
        {
            // CardElevation is in pixels, so the dp value is converted by Tools.PixelFromDP before
            // it is assigned.
            cardView.CardElevation = Tools.PixelFromDP(elevation);
        }
    }
}
