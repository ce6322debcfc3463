/*
 * Shows a screen with a collapsing header holding a title and subtitle, above a vertical list of
 * promotions supplied by the presenter. OnCreate builds the presenter, finds and wires the views,
 * then hides the close icon when the intent carries "provenience_merge". Each OnResume rebuilds
 * the list and header from the presenter. Promo taps, exits and link requests are passed between
 * the views, the presenter and the base activity. The intent extra "provenience_prospect" stops
 * the presenter from getting its ready and exit calls. The toolbar shows the cached title only
 * while the app bar is fully collapsed.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using NewLoyalty.Managers;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.AppBar;
using Google.Android.Material.Tabs;
using NewLoyalty.Droid.Application.Commons.Adapters;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.HomeProspect.Ui;
using NewLoyalty.Droid.Application.Utility;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.HomeProspect.Presenter;
using NewLoyalty.HomeProspect.Interface;

namespace NewLoyalty.Droid.Application.HomeProspect
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeProspectActivity : BaseActivity, IHomeProspectView, View.IOnClickListener, PromoListAdapter.IPromoListListener
    {
        protected override bool SecureActivity
        {
            get { return false; }
        }

        private string header = "";

        #region Presenter
        private HomeProspectPresenter presenter;

        #endregion

        #region UiRefs

        private ImageView closeIv;
        private AppBarLayout appBar;
        private CollapsingToolbarLayout collapsingToolbarLayout;

        private VisoreHomeProspect visoreHP;
        private RecyclerView promoRv;
        private PromoListAdapter adapter;

        private TextView toolbarTv;

        #endregion
        

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_home_prospect);
            // Built with this activity as its view, and before anything else, because OnResume and
            // Close use it unconditionally.
            presenter = new HomeProspectPresenter(this);
            InitUiRefs();
            ConfigUiRefs();
            // Must follow InitUiRefs, since it reads closeIv, which is null until found.
            checkProvenience();
        }

        protected override void OnResume()
        {
            base.OnResume();
            CheckFabPreLogin(GetType().FullName);
            // Only the presenter notification is skipped when the extra is present; the list and
            // header below are still repopulated on every resume.
            if(Intent.GetStringExtra("provenience_prospect") == null)
            {
                presenter.OnViewReady();
            }
            // A new adapter and layout manager are created on each resume, replacing the previous
            // ones.
            PopulateView(presenter.GetPromotions());
        }


        private void InitUiRefs()
        {
            closeIv = FindViewById<ImageView>(Resource.Id.closeIv);
            toolbarTv = FindViewById<TextView>(Resource.Id.toolbarTv);
            appBar = FindViewById<AppBarLayout>(Resource.Id.appBar);
            collapsingToolbarLayout = FindViewById<CollapsingToolbarLayout>(Resource.Id.collapsingToolbarLayout);
            visoreHP = FindViewById<VisoreHomeProspect>(Resource.Id.visoreHP);
            promoRv = FindViewById<RecyclerView>(Resource.Id.promoRv);
        }

        private void ConfigUiRefs()
        {
            closeIv.SetOnClickListener(this);
            // Enlarges the icon's tappable area by a fixed pixel amount so the small close icon is
            // easier to hit.
            Tools.ExpandTouchArea(closeIv, Helper.Constants.EXPAND_TOUCH_AREA_PX);
            appBar.OffsetChanged += AppBar_OffsetChanged;
        }

        private void PopulateView(List<Promo> listPromo)
        {
            adapter = new PromoListAdapter(listPromo, this);
            RecyclerView.LayoutManager mLayoutManagerPromo = new LinearLayoutManager(this, LinearLayoutManager.Vertical, false);

            promoRv.SetLayoutManager(mLayoutManagerPromo);

            promoRv.SetAdapter(adapter);

            // Cached in a field so AppBar_OffsetChanged can show it without asking the presenter
            // again on every scroll event.
            header = presenter.GetTitle();

            var sub = SessionManager.Instance.AppConfig?.app?.prospectCommercialPromo?.sottotitolo;

            visoreHP.PopulateView(header, presenter.GetSubtitle());
        }

        public void checkProvenience()
        {
            if(Intent.GetStringExtra("provenience_merge") != null)
            {
                closeIv.Visibility = ViewStates.Gone;
            }
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.closeIv)
            {
                Close();
            }
        }

        public override void OnBackPressed()
        {
            // Back runs the same exit path as the close icon, so the presenter is notified and the
            // slide-down animation is applied.
            base.OnBackPressed();
            Close();
        }

        public void Close()
        {
            // The same extra checked in OnResume decides whether the presenter hears about the
            // exit; Finish and the animation always run.
            if(Intent.GetStringExtra("provenience_prospect") == null)
            {
                presenter.TapExit();
            }
            Finish();
            OverridePendingTransition(Resource.Animation.push_down_in, Resource.Animation.push_down_out);
        }

        private void AppBar_OffsetChanged(object sender, AppBarLayout.OffsetChangedEventArgs e)
        {

            // VerticalOffset is 0 when expanded and grows more negative as the bar collapses. With
            // a scroll range of 300, an offset of -300 shows the title, while -120 clears it.
            if (Math.Abs(e.VerticalOffset) >= appBar.TotalScrollRange)
            {
                toolbarTv.Text = header;
            }
            else
            {
                toolbarTv.Text = "";
            }
        }

        /// <summary>
        /// The adapter calls this through IPromoListListener; what a tap does is left to the
        /// presenter.
        /// </summary>
        public void OnPromoClick(Promo item)
        {
            presenter.TapPromo(item);
        }

        /// <summary>
        /// Delegates to the base activity's OpenExternalLink.
        /// </summary>
        public void GoToBrowser(string url)
        {
            OpenExternalLink(url);
        }
    }
}
