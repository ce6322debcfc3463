/*
 * Builds a reusable header view that shows a title and an optional call-to-action button. It hands
 * the bound HeaderLoyalty back to a listener when the button is tapped. Both constructors inflate
 * the header layout into the view, look up the title and button, and make the view the button's
 * click handler. PopulateView stores the model so a later tap can return it.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Loyalty.Home.Model;

namespace NewLoyalty.Droid.Application.Loyalty.Home.Ui
{
    public class HeaderHomeLoyaltyView : LinearLayout, View.IOnClickListener
    {
        private TextView titleTv;
        private Button ctaBt;

        /// <summary>
        /// Kept so OnClick can pass back the same model that PopulateView last displayed.
        /// </summary>
        private HeaderLoyalty headerLoyalty;

        public IHeaderHomeLoyaltyListener Listener { get; set; }

        public HeaderHomeLoyaltyView(Context context) : base(context)
        {
            Initialize(context);
        }

        public HeaderHomeLoyaltyView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // With attachToRoot set to true, the inflated views become children of this
            // LinearLayout.
            LayoutInflater.From(Context).Inflate(Resource.Layout.header_view_loyalty, this, true);
            this.SetBackgroundResource(Android.Resource.Color.Transparent);
            InitUiRefs();
            ConfigUiRefs();
        }

        private void InitUiRefs()
        {
            titleTv = FindViewById<TextView>(Resource.Id.title_tv);
            ctaBt = FindViewById<Button>(Resource.Id.cta_bt);
        }

        private void ConfigUiRefs()
        {
            ctaBt.SetOnClickListener(this);
        }

        /// <summary>
        /// A null model clears the title and hides the button.
        /// </summary>
        public void PopulateView(HeaderLoyalty headerLoyalty)
        {
            this.headerLoyalty = headerLoyalty;
            titleTv.Text = headerLoyalty?.title;
            // The button shows only when ctaLabel has text.
            ctaBt.Visibility = string.IsNullOrEmpty(headerLoyalty?.ctaLabel) ? ViewStates.Gone : ViewStates.Visible;
            ctaBt.Text = headerLoyalty?.ctaLabel;
            // Adjusts the button's layout for tablets.
            Tools.LayoutIfIsTablet(ctaBt);
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.cta_bt:
                    // Sends the stored model, which may be null if PopulateView was never called.
                    Listener?.OnCTAClick(headerLoyalty);
                    break;
            }
        }

        public interface IHeaderHomeLoyaltyListener
        {
            void OnCTAClick(HeaderLoyalty headerLoyalty);
        }
    }
}
