/*
 * DisservicePresenter drives the page through IDisservice. CreatePage fills the three HTML texts
 * and the image, and only then attaches the click listeners, so taps do nothing before it runs.
 * Footer taps, close taps and the back press go to the presenter. ClosePage finishes the page when
 * the presenter asks for it.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Subscription.Disservice;

namespace NewLoyalty.Droid.Application.Commons.Activity
{
    /// <summary>
    /// The extraordinary-maintenance notice over the home: the close icon hides it for this
    /// session, the footer for good (for this event). Single top: the supplies page asks for it
    /// each time one of its loads completes.
    /// </summary>
    [global::Android.App.Activity(Theme = "@style/AppTheme.Transparent", LaunchMode = global::Android.Content.PM.LaunchMode.SingleTop)]
    public class DisserviceActivity : BaseActivity, IDisservice, View.IOnClickListener
    {
        protected override bool SecureActivity => false;

        private DisservicePresenter presenter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_disservice);
            presenter = new DisservicePresenter(this);
            presenter.OnViewReady();
        }

        public void CreatePage(string title, string desc, string footer, string urlImage)
        {
            FindViewById<TextView>(Resource.Id.title_tv).TextFormatted = Tools.GetSpannedFromHtml(title);
            FindViewById<TextView>(Resource.Id.desc_tv).TextFormatted = Tools.GetSpannedFromHtml(desc);
            FindViewById<TextView>(Resource.Id.footerLabelTv).TextFormatted = Tools.GetSpannedFromHtml(footer);
            // Without an image url the image view keeps its layout default. With one, Glide loads
            // the address returned by Tools.GetUrl into it asynchronously.
            if (!string.IsNullOrEmpty(urlImage))
                Com.Bumptech.Glide.Glide.With(this).Load(Tools.GetUrl(urlImage)).Into(FindViewById<ImageView>(Resource.Id.image_iv));
            FindViewById(Resource.Id.footerLabelTv).SetOnClickListener(this);
            FindViewById(Resource.Id.closeIcn).SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            // Any click other than the footer, which here is the close icon, counts as a close
            // tap.
            if (v.Id == Resource.Id.footerLabelTv)
                presenter.TapFooter();
            else
                presenter.TapClose();
        }

        public override void OnBackPressed()
        {
            // The base call runs first and normally starts finishing the activity. The presenter
            // is told about the back press only after that.
            base.OnBackPressed();
            presenter.OnBackPressed();
        }

        public void ClosePage()
        {
            Finish();
        }
    }
}
