/*
 * Shows a rules page in a web view, with a title and an accept button both labelled from intent
 * extras, and closes with a result for the caller. Every way out goes through Close, which sets
 * the result before finishing.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.Loyalty.Iscrizione.Fragments
{
    /// <summary>
    /// A rules page (KEY_TITLE, KEY_URL shown in the page's web view, KEY_BUTTON the accept label).
    /// Accepting answers Ok, which the caller takes as its consent ticked; the back arrow and back
    /// answer Canceled.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RegolamentoLoyaltyActivity : BaseActivity, View.IOnClickListener
    {
        protected override bool SecureActivity => false;

        ImageView backIv;
        TextView titleTv;
        WebView regolamentoWv;
        Button accettaBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_regolamento_loyalty);
            backIv = FindViewById<ImageView>(Resource.Id.back_iv);
            titleTv = FindViewById<TextView>(Resource.Id.title_tv);
            regolamentoWv = FindViewById<WebView>(Resource.Id.regolamento_wv);
            accettaBt = FindViewById<Button>(Resource.Id.cta_bt);
            backIv.SetOnClickListener(this);
            accettaBt.SetOnClickListener(this);
            Tools.LayoutIfIsTablet(accettaBt);

            titleTv.Text = Intent.GetStringExtra("KEY_TITLE");
            accettaBt.Text = Intent.GetStringExtra("KEY_BUTTON");
            var url = Intent.GetStringExtra("KEY_URL");
            // Without a url nothing is loaded and the web view stays blank, though the title and
            // button are still set.
            if (!string.IsNullOrEmpty(url))
                regolamentoWv.LoadUrl(url);
        }

        public void OnClick(View v)
        {
            // The back arrow and the accept button share this listener; only the accept button's
            // id gives Ok, and anything else gives Canceled.
            Close(v.Id == Resource.Id.cta_bt ? Result.Ok : Result.Canceled);
        }

        public override void OnBackPressed()
        {
            // Back is taken over without calling base, so it also answers Canceled and uses the
            // same slide animation.
            Close(Result.Canceled);
        }

        void Close(Result result)
        {
            // SetResult comes before Finish so that the caller receives the result.
            SetResult(result);
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }
    }
}
