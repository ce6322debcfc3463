/*
 * Shows a new member's welcome coupon from the enrolment answer, which is passed as JSON. The
 * content part fills the title, subtitle, description and button label, and the coupon part fills
 * the coupon title, the value with its currency, and the expiry date. Every read goes through
 * null-conditional access, so a missing extra or missing parts give null values instead of an
 * exception at this step. The button, the close icon and back all route to the same
 * GoToLoyaltyHome.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Home.Enums;
using NewLoyalty.Home.Rest;

namespace NewLoyalty.Droid.Application.Loyalty.Iscrizione.Fragments
{
    /// <summary>
    /// The welcome coupon of a new member, drawn from the enrolment answer (KEY_COUPON, the
    /// LoyEnrollResponse as JSON). Its button, the close icon and back all lead to the member's
    /// loyalty home, since the enrolment is done.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CouponBenvenutoActivity : BaseActivity, View.IOnClickListener
    {
        protected override bool SecureActivity => false;

        public const string KEY_COUPON = "KEY_COUPON";

        ImageView closeIv;
        TextView titleTv, subTitleTv, couponTitleTv, couponValueTv, couponExpiringTv, descriptionTv;
        Button ctaBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_coupon_benvenuto);
            closeIv = FindViewById<ImageView>(Resource.Id.back_iv);
            titleTv = FindViewById<TextView>(Resource.Id.title_tv);
            subTitleTv = FindViewById<TextView>(Resource.Id.subtitle_tv);
            couponTitleTv = FindViewById<TextView>(Resource.Id.coupon_title_tv);
            couponValueTv = FindViewById<TextView>(Resource.Id.coupon_value_tv);
            couponExpiringTv = FindViewById<TextView>(Resource.Id.coupon_expiring_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.description_tv);
            ctaBt = FindViewById<Button>(Resource.Id.cta_bt);
            closeIv.SetOnClickListener(this);
            ctaBt.SetOnClickListener(this);
            Tools.LayoutIfIsTablet(ctaBt);

            // A missing extra becomes the JSON literal null, which deserializes to a null model
            // instead of handing null to the deserializer.
            var model = JsonConvert.DeserializeObject<LoyEnrollResponse>(Intent.GetStringExtra(KEY_COUPON) ?? "null");
            var content = model?.entityList?.content;
            var coupon = model?.entityList?.coupon;
            titleTv.TextFormatted = Tools.GetSpannedFromHtml(content?.title);
            subTitleTv.TextFormatted = Tools.GetSpannedFromHtml(content?.subtitle);
            descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(content?.description);
            ctaBt.Text = content?.ctaLabel;
            couponTitleTv.Text = coupon?.title;
            // Concatenation turns a null part into an empty string and Trim drops the spare space:
            // value 10 with currency EUR gives "10 EUR", value 10 with no currency gives "10", and
            // no coupon gives an empty text.
            couponValueTv.Text = (coupon?.value + " " + coupon?.currency).Trim();
            couponExpiringTv.Text = coupon?.expiringDate;
        }

        public void OnClick(View v)
        {
            GoToLoyaltyHome();
        }

        public override void OnBackPressed()
        {
            // base is not called, so back never returns to the previous screen; it goes to the
            // loyalty home, like the buttons.
            GoToLoyaltyHome();
        }

        void GoToLoyaltyHome()
        {
            ShowHomeActivity(Tabs.LOYALTY, false);
            // Finish removes the coupon screen, so returning from the home does not show it again.
            Finish();
        }
    }
}
