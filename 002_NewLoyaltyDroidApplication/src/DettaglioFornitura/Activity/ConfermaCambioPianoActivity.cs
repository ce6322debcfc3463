/*
 * Shows the confirmation screen after a subscription plan change. OnCreate reads the chosen plan
 * from the Intent as JSON, hands it to ConfermaCambioPianoPresenter and calls Bind. The
 * IConfermaCambioPiano methods below let the presenter set the title, description, button text and
 * box image. The views are looked up before the presenter is created, so its callbacks find them
 * assigned.
 */
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.FornitureDetail.Presenter;
using Newtonsoft.Json;
using static NewLoyalty.Subscription.Rest.ResponsePlanDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Activity
{
    /// <summary>
    /// The thank-you page of a subscription plan change (KEY_PLAN_DETAIL: the plan chosen, whose box
    /// image it shows); its button goes back to the supply.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConfermaCambioPianoActivity : BaseActivity, ConfermaCambioPianoPresenter.IConfermaCambioPiano
    {
        protected override bool SecureActivity => false;

        /// <summary>
        /// Intent extra key whose value is the PlanDetail serialized as a JSON string.
        /// </summary>
        public const string KEY_PLAN_DETAIL = "KEY_PLAN_DETAIL";

        private ConfermaCambioPianoPresenter presenter;
        private ImageView boxIv;
        private TextView titleTv, descriptionTv;
        private Button backBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_conferma_cambio_piano);
            boxIv = FindViewById<ImageView>(Resource.Id.conferma_piano_box_iv);
            titleTv = FindViewById<TextView>(Resource.Id.conferma_piano_title_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.conferma_piano_description_tv);
            backBt = FindViewById<Button>(Resource.Id.conferma_piano_btn);
            backBt.Click += (sender, e) => Finish();
            // A missing extra becomes the JSON text "null", which deserializes to null, so the
            // presenter then gets an empty PlanDetail rather than null.
            presenter = new ConfermaCambioPianoPresenter(this, JsonConvert.DeserializeObject<PlanDetail>(Intent.GetStringExtra(KEY_PLAN_DETAIL) ?? "null") ?? new PlanDetail());
            presenter.Bind();
        }

        public void SetTitle(string title)
        {
            // The title goes through Tools.GetSpannedFromHtml and is set as formatted text, not
            // plain text; SetDescription does the same for the description.
            titleTv.TextFormatted = Tools.GetSpannedFromHtml(title);
        }

        public void SetDescription(string description)
        {
            descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(description);
        }

        public void SetButtonTitle(string buttonTitle)
        {
            backBt.Text = buttonTitle;
        }

        public void SetBoxImage(string imageBoxUrl)
        {
            // A null or empty URL skips loading, so the image view keeps what the layout gives it.
            if (!string.IsNullOrEmpty(imageBoxUrl))
            {
                Com.Bumptech.Glide.Glide.With(this).Load(Tools.GetUrl(imageBoxUrl)).Into(boxIv);
            }
        }

        public void OnViewReady()
        {
            // Hands back to the presenter's SetBoxImage.
            presenter.SetBoxImage();
        }
    }
}
