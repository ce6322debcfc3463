/*
 * Shows the fibre offer screen and leaves every decision to PresenterOffertaFibra. The activity
 * finds its views, wires each tap to the presenter's TapButton with a TypeButton value, then
 * creates the presenter and calls OnViewReady. The presenter answers through the
 * InterfaceOffertaFibra methods below, which fill the header, buttons and offer list or navigate.
 * Hardware back and the back arrow both reach the presenter as CLOSE, so closing takes the same
 * path whichever is used.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Fibra.Adapters;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Fibra.Offerta;
using NewLoyalty.Home.Enums;
using NewLoyalty.Home.Presenter;
using static NewLoyalty.Models.AppConfig;

namespace NewLoyalty.Droid.Application.Fibra.Activity
{
    /// <summary>
    /// The fibre offer: header, the offers of the configuration and two ways on, the fibre page for the
    /// customer's supplies and the coverage check of an address.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OffertaFibraActivity : BaseActivity, InterfaceOffertaFibra
    {
        protected override bool SecureActivity => false;

        private PresenterOffertaFibra presenter;
        private ImageView imageIv;
        private TextView titleTv, subTitleTv;
        private Button fornitureBtn, indirizzoBtn;
        /// <summary>
        /// Created with the activity so the recycler view can be given it in OnCreate before any
        /// offers arrive; SetListPromo later only refreshes its data.
        /// </summary>
        private readonly PromoAdapter promoAdapter = new PromoAdapter();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OffertaFibraLayout);
            imageIv = FindViewById<ImageView>(Resource.Id.offertaImageIv);
            titleTv = FindViewById<TextView>(Resource.Id.offertaTitleTv);
            subTitleTv = FindViewById<TextView>(Resource.Id.offertaSubTitleTv);
            fornitureBtn = FindViewById<Button>(Resource.Id.offertaFornitureBtn);
            indirizzoBtn = FindViewById<Button>(Resource.Id.offertaIndirizzoBtn);
            var promoRv = FindViewById<RecyclerView>(Resource.Id.offertaPromoRv);
            promoRv.SetLayoutManager(new LinearLayoutManager(this));
            promoRv.SetAdapter(promoAdapter);
            // The click handlers read presenter only when they run, so assigning it a few lines
            // below is fine as long as no tap lands before OnCreate finishes.
            FindViewById<ImageView>(Resource.Id.offertaBackIv).Click += (sender, e) => presenter.TapButton(TypeButton.CLOSE);
            fornitureBtn.Click += (sender, e) =>
            {
                // The opening of the sign-up is recorded before the FORNITURE tap is handled, so
                // the record comes first even if the tap navigates away.
                presenter.TracciaAperturaAdesione();
                presenter.TapButton(TypeButton.FORNITURE);
            };
            indirizzoBtn.Click += (sender, e) => presenter.TapButton(TypeButton.INDIRIZZO);
            // Created after every view is found and wired, because OnViewReady may call straight
            // back into SetHeader and the other setters, which use those fields.
            presenter = new PresenterOffertaFibra(this);
            presenter.OnViewReady();
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed is not called, so the screen closes only when the presenter calls
            // GoToClose.
            presenter.TapButton(TypeButton.CLOSE);
        }

        public void SetHeader(string title, string subTitle, string urlImg, string imgBackground)
        {
            titleTv.TextFormatted = Tools.GetSpannedFromHtml(title);
            subTitleTv.TextFormatted = Tools.GetSpannedFromHtml(subTitle);
            // The background colour is set even when there is no image, so the area keeps the
            // configured colour; Glide draws the image over it in the same view.
            imageIv.SetBackgroundColor(Tools.GetColor(imgBackground));
            // A null or empty URL skips loading and leaves only the background colour.
            if (!string.IsNullOrEmpty(urlImg))
            {
                Com.Bumptech.Glide.Glide.With(this).Load(Tools.GetUrl(urlImg)).Into(imageIv);
            }
        }

        public void SetFornitureButton(string title)
        {
            fornitureBtn.Text = title;
        }

        public void SetIndirizzoButton(string title)
        {
            indirizzoBtn.Text = title;
        }

        public void SetVisibilityIndirizzoButton(bool visibility)
        {
            // Gone rather than Invisible, so a hidden button takes no space in the layout.
            indirizzoBtn.Visibility = visibility ? ViewStates.Visible : ViewStates.Gone;
        }

        public void SetListPromo(List<OffertaFibra> list)
        {
            promoAdapter.UpdateAdapter(list);
        }

        public void GoToVerificaCopertura()
        {
            StartActivity(new Intent(this, typeof(VerificaCoperturaActivity)));
            // The slide animation is set right after StartActivity so that it applies to this
            // transition.
            OverridePendingTransitionWithSlide();
        }

        public void GoToClose()
        {
            // Finish comes first and the closing animation right after, so the animation applies
            // to this screen's exit.
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        /// <summary>
        /// The support action of the disservice notice: back to the home on its support tab.
        /// </summary>
        public void GoToSupport()
        {
            // The screen closes first, then the home's shared presenter switches to the support
            // tab.
            GoToClose();
            HomePresenter.Instance.ClickTabHome(Tabs.SUPPORTO);
        }
    }
}
