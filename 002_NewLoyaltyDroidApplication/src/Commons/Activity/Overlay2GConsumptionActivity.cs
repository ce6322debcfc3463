/*
 * Overlay2GPresenter fills the page through IOverlay2G: the title, the footer call to action, and
 * a list of items, each drawn as two plain TextViews. Footer taps, close taps and the back press
 * all go to the presenter. The page closes only when the presenter calls ClosePage, which finishes
 * with a slide-up transition.
 */
using System.Collections.Generic;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Consumi2G;
using NewLoyalty.Consumi2G.Model;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.Commons.Activity
{
    /// <summary>
    /// What the 2G consumption page offers, shown over it until the customer taps the footer
    /// (Overlay2GPresenter then stores closeOverlay2G for that user); the close icon only closes it.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme.Transparent", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Overlay2GConsumptionActivity : BaseActivity, IOverlay2G, View.IOnClickListener
    {
        private Overlay2GPresenter presenter;
        private TextView titleTv, footerLabelTv;
        private LinearLayout itemsLl;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_overlay_2g);
            presenter = new Overlay2GPresenter(this);
            titleTv = FindViewById<TextView>(Resource.Id.title_tv);
            footerLabelTv = FindViewById<TextView>(Resource.Id.footerLabelTv);
            itemsLl = FindViewById<LinearLayout>(Resource.Id.itemsLl);
            FindViewById<ImageView>(Resource.Id.closeIcn).SetOnClickListener(this);
            footerLabelTv.SetOnClickListener(this);
            // The views and listeners are ready before this call, because the presenter sets the
            // texts and the list through them.
            presenter.OnViewReady();
        }

        public void SetTitle(string title)
        {
            titleTv.TextFormatted = Tools.GetSpannedFromHtml(title);
        }

        public void SetCTATitle(string ctaTitle)
        {
            footerLabelTv.TextFormatted = Tools.GetSpannedFromHtml(ctaTitle);
        }

        public void SetList(List<ItemOverlay2G> list)
        {
            // Clearing first lets the presenter call SetList again without duplicating rows. A
            // list of 3 items gives 6 views, a title and then a description for each item. An
            // empty list leaves the container empty.
            itemsLl.RemoveAllViews();
            foreach (var item in list)
            {
                itemsLl.AddView(new TextView(this) { TextFormatted = Tools.GetSpannedFromHtml(item.titolo) });
                itemsLl.AddView(new TextView(this) { TextFormatted = Tools.GetSpannedFromHtml(item.descrizione) });
            }
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.footerLabelTv)
                presenter.TapFooter();
            else
                presenter.TapClose();
        }

        public override void OnBackPressed()
        {
            // Back does not call the base method, so the page stays open unless the presenter
            // calls ClosePage.
            presenter.TapClose();
        }

        public void ClosePage()
        {
            Finish();
            OverridePendingTransition(Resource.Animation.slide_up1, Resource.Animation.slide_up2);
        }
    }
}
