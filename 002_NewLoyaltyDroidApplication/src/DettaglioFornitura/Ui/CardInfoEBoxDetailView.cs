/*
 * Builds a card showing a title, a subtitle, a balance split into integer and decimal parts, a
 * date, a warning footer and a CustomSeekBar with a cap label at each end. Each constructor
 * inflates the layout into the view itself and caches the child views once. PopulateView can then
 * be called repeatedly: it only rewrites their contents and hands summary and saldo to the seek
 * bar, which draws the balance position.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Managers;
using NewLoyalty.Subscription.Rest;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class CardInfoEBoxDetailView : Android.Widget.LinearLayout
    {
        private TextView titleTv;
        private TextView amountIntegerTv;
        private TextView amountDecimalTv;
        private TextView valutaTv;
        private TextView subTitleTv;
        private TextView footerDescriptionNearMaxAmount;
        private TextView dateTv;
        private TextView leftCap;
        private TextView rightCap;
        private LinearLayout footerDescriptionContainer;

        CustomSeekBar customSeekBar;


        public CardInfoEBoxDetailView(Context context) : base(context) { Initialize(context); }
        public CardInfoEBoxDetailView(Context context, IAttributeSet attrs) : base(context, attrs) { Initialize(context); }
        public CardInfoEBoxDetailView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Initialize(context); }

        /// <summary>
        /// Inflating with attachToRoot true adds the layout's views as children of this
        /// LinearLayout, so InitUiRefs can find them with this view's own FindViewById.
        /// </summary>
        private void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_card_info_ebox, this, true);
            InitUiRefs();
        }

        private void InitUiRefs()
        {
            titleTv = FindViewById<TextView>(Resource.Id.tv_card_title);
            amountIntegerTv = FindViewById<TextView>(Resource.Id.tv_amount_integer);
            amountDecimalTv = FindViewById<TextView>(Resource.Id.tv_amount_decimal);
            valutaTv = FindViewById<TextView>(Resource.Id.tv_valuta);
            subTitleTv = FindViewById<TextView>(Resource.Id.tv_sub_title);
            footerDescriptionNearMaxAmount = FindViewById<TextView>(Resource.Id.tv_footer_description);
            dateTv = FindViewById<TextView>(Resource.Id.tv_last_update_date);
            footerDescriptionContainer = FindViewById<LinearLayout>(Resource.Id.linear_footer_description);
            customSeekBar = FindViewById<CustomSeekBar>(Resource.Id.seek_bar);
            leftCap = FindViewById<TextView>(Resource.Id.tv_999999);
            rightCap = FindViewById<TextView>(Resource.Id.tv_999999_dx);
        }

        /// <summary>
        /// totale becomes the title and update the subtitle; summary is only passed on to the seek
        /// bar, which reads its cap.
        /// </summary>
        public void PopulateView(Summary summary,
            BalanceFormatted saldo,
            string totale,
            string update,
            string cap,
            string date,
            bool visibilityFooter)
        {
            titleTv.Text = totale;
            subTitleTv.Text = update;
            amountIntegerTv.Text = saldo?.integerPart;
            amountDecimalTv.Text = saldo?.decimalPart;

            // One colour string drives the amount, the decimals and the currency label, so all
            // three always match.
            amountIntegerTv.SetTextColor(Color.ParseColor(saldo?.textColor));
            amountDecimalTv.SetTextColor(Color.ParseColor(saldo?.textColor));
            valutaTv.SetTextColor(Color.ParseColor(saldo?.textColor));

            footerDescriptionNearMaxAmount.TextFormatted = Tools.GetSpannedFromHtml(SessionManager.Instance.AppConfig.app.subscription.warningSogliaEbox);
            dateTv.Text = date;
            footerDescriptionContainer.Visibility = visibilityFooter ? ViewStates.Visible : ViewStates.Gone;
            // This runs after the amount labels are set because SetComponentsView strips the first
            // character from saldo.integerPart; the label keeps the text it already received.
            customSeekBar.SetComponentsView(summary, saldo);
            // Disabled so the bar only displays the balance and the thumb cannot be dragged.
            customSeekBar.Enabled = false;
            // Both end labels show the same cap with a euro sign appended, e.g. cap "100" gives
            // "100€".
            leftCap.Text = cap + "€";
            rightCap.Text = cap + "€";
        }
    }
}
