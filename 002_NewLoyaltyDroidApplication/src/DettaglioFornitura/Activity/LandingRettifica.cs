/*
 * Explains a bill correction and lets the user either start it or leave. OnCreate looks up the
 * views and registers this activity as click listener for the button and the close icon. It then
 * calls the RettificaPresenter's OnViewReady. The presenter answers through IRettifica: SetPage
 * fills the texts, StartDispositiva opens the web component, and ClosePage or AlertClosePage end
 * the page. The close icon and the back key both go through presenter.TapClose.
 */
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Dispositive.Rettifica;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.ServiceError.Model;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Activity
{
    /// <summary>
    /// Explains the correction of the last bill of the supply ("CodiceFornitura"); its button opens the
    /// correction in the dispositive web component.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LandingRettifica : BaseActivity, IRettifica, View.IOnClickListener
    {
        protected override bool SecureActivity => false;

        private RettificaPresenter presenter;
        private TextView titlePageTv, titleTv, descTv;
        private Button rettificaBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_landing_rettifica);
            presenter = new RettificaPresenter(this);
            titlePageTv = FindViewById<TextView>(Resource.Id.activity_landing_rettifica_title_page_tv);
            titleTv = FindViewById<TextView>(Resource.Id.activity_landing_rettifica_title_tv);
            descTv = FindViewById<TextView>(Resource.Id.activity_landing_rettifica_desc_tv);
            rettificaBt = FindViewById<Button>(Resource.Id.activity_landing_rettifica_btn);
            rettificaBt.SetOnClickListener(this);
            FindViewById<ImageView>(Resource.Id.activity_landing_rettifica_close_iv).SetOnClickListener(this);
            // Called last, after every view field is assigned, so a SetPage callback made during
            // it finds the views ready.
            presenter.OnViewReady();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Lets the presenter act on every resume, not only the first showing.
            presenter.OnResume();
        }

        public void OnClick(View v)
        {
            // Only the button and the close icon carry this listener, so any other id is the close
            // icon. The supply code is read from the extra at tap time and is null if the Intent
            // lacks it.
            if (v.Id == Resource.Id.activity_landing_rettifica_btn)
                presenter.TapRettifica(Intent.GetStringExtra("CodiceFornitura"));
            else
                presenter.TapClose();
        }

        public void SetPage(string titlePage, string title, string desc, string nameButton)
        {
            titlePageTv.Text = titlePage;
            titleTv.Text = title;
            // Only the description goes through Tools.GetSpannedFromHtml; the other three texts
            // are set as plain text.
            descTv.TextFormatted = Tools.GetSpannedFromHtml(desc);
            rettificaBt.Text = nameButton;
        }

        public void StartDispositiva(SalesForceContainer container)
        {
            Utility.Dispositive.HomeHelperDroid.OpenSalesForceWebView(this, container);
        }

        public void ClosePage()
        {
            // Finish comes first, and the closing slide transition is requested right after it.
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        /// <summary>
        /// The service cannot be reached: the page closes once the alert is dismissed.
        /// </summary>
        public void AlertClosePage()
        {
            ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibile(), (sender, e) => ClosePage());
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed is not called, so the back key closes the page only if the
            // presenter does so.
            presenter.TapClose();
        }
    }
}
