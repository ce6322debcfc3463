/*
 * Deserialises an AlertOreFree from the intent and builds PresenterAlertOreFree with the model's
 * card. It then draws the model through UpdateModel, which also passes the alert type to the
 * presenter. The button click goes to ActionEditOreFree, the footer to ActionNonMostrarePiu, and
 * any other click closes the page. The presenter answers by calling UpdateModel again or one of
 * the close methods. Each close method goes through Close, so every exit returns Ok with a string
 * in EXTRA.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Managers;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.OreFree.MVP.Models;
using Newtonsoft.Json;
using Plugin.StoreReview;

namespace NewLoyalty.Droid.Application.Commons.Activity
{
    /// <summary>
    /// The Ore Free alert drawn from the AlertOreFree of KEY_CONFERMA_MODIFICA_ORE_FREE_MODEL, for
    /// PresenterAlertOreFree. It answers in the "EXTRA" extra: "Modify" with the slot to edit in
    /// KEY_CONFERMA_MODIFICA, "Close" when closed, "Back" when the caller's page closes too, "Lead"
    /// after a fibre coverage answer.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConfirmOreFreeActivity : BaseActivity, IAlertOreFree, View.IOnClickListener
    {
        public const string KEY_CONFERMA_MODIFICA = "KEY_CONFERMA_MODIFICA";
        public const string KEY_MODEL = "KEY_CONFERMA_MODIFICA_ORE_FREE_MODEL";
        public const string EXTRA = "EXTRA";

        private PresenterAlertOreFree presenter;
        /// <summary>
        /// Holds the model last drawn. The button click reads isOkResult from it, so it must change
        /// only through UpdateModel.
        /// </summary>
        private AlertOreFree model;
        private TextView titleTv, descTv, footerTv;
        private Button button;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_confirm_ore_free);
            titleTv = FindViewById<TextView>(Resource.Id.conferma_title_tv);
            descTv = FindViewById<TextView>(Resource.Id.conferma_subtitle_tv);
            button = FindViewById<Button>(Resource.Id.conferma_first_btn);
            footerTv = FindViewById<TextView>(Resource.Id.footerLabelTv);
            FindViewById<ImageView>(Resource.Id.conferma_close_iv).SetOnClickListener(this);
            button.SetOnClickListener(this);
            footerTv.SetOnClickListener(this);
            // A missing extra falls back to an empty AlertOreFree, so the presenter may be built
            // with an unset card.
            model = JsonConvert.DeserializeObject<AlertOreFree>(Intent.GetStringExtra(KEY_MODEL) ?? "null") ?? new AlertOreFree();
            // The presenter must exist before UpdateModel runs, because UpdateModel calls
            // presenter.OnViewReady.
            presenter = new PresenterAlertOreFree(this, model.card);
            UpdateModel(model);
        }

        public void UpdateModel(AlertOreFree model)
        {
            // On the UI thread RunOnUiThread runs the work at once; from another thread it posts
            // the work instead. The presenter may therefore call this method from any thread, but
            // the views may not be updated yet when the call returns.
            RunOnUiThread(() =>
            {
                this.model = model;
                titleTv.TextFormatted = Tools.GetSpannedFromHtml(model.Title);
                descTv.TextFormatted = Tools.GetSpannedFromHtml(model.Desc);
                button.Text = model.TitleButton;
                footerTv.Text = model.TitleFooter;
                // The footer shows only when its flag is set and its label is not empty. For
                // example, isVisibleFooter true with a null TitleFooter still hides it.
                footerTv.Visibility = model.isVisibleFooter && !string.IsNullOrEmpty(model.TitleFooter) ? ViewStates.Visible : ViewStates.Gone;
                presenter.OnViewReady(model.TypeAlert);
            });
        }

        public void OnClick(View v)
        {
            // The button forwards the current model's isOkResult, so the edit action depends on
            // the last model drawn.
            if (v.Id == Resource.Id.conferma_first_btn)
                presenter.ActionEditOreFree(model.isOkResult);
            else if (v.Id == Resource.Id.footerLabelTv)
                presenter.ActionNonMostrarePiu();
            else
                ClosePage();
        }

        public override void OnBackPressed()
        {
            ClosePage();
        }

        public void ClosePage() => Close("Close", null);

        public void BackAndClose() => Close("Back", null);

        public void BackAndGoToLeadConsensati() => Close("Lead", null);

        public void MostraModificaFasciaBase(ModelGestioneOreFree model) => Close("Modify", JsonConvert.SerializeObject(model));

        public void InAppReview()
        {
            // The review is requested only when the remote app config enables it for Ore Free on
            // Android. The false argument is the plugin's test-mode flag.
            if (SessionManager.Instance.AppConfig.app.inappreview.oreFreeAndroid)
            {
                CrossStoreReview.Current.RequestReview(false);
            }
        }

        void Close(string extra, string slot)
        {
            // Every exit returns Ok, and the caller tells them apart by EXTRA. Only "Modify" also
            // adds the slot JSON under KEY_CONFERMA_MODIFICA. Finish and the transition are posted
            // to the UI thread because the presenter calls these close methods through
            // IAlertOreFree.
            RunOnUiThread(() =>
            {
                var data = new Intent();
                data.PutExtra(EXTRA, extra);
                if (slot != null)
                    data.PutExtra(KEY_CONFERMA_MODIFICA, slot);
                SetResult(Result.Ok, data);
                Finish();
                OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_down);
            });
        }
    }
}
