/*
 * Runs the form that collects a fibre lead: the user's contact fields, an optional address block
 * and the privacy and consent choices. It acts as the passive view of PresenterLeadACaldoFibra.
 * OnCreate reads the lead type from the intent, creates the presenter, finds and wires the views,
 * and then calls OnViewReady; after that the presenter fills the screen through the Set* methods
 * and reacts to taps. Edits in the two lists come back through the adapter listener callbacks,
 * which copy each adapter's list into the model stored by SetCenter or SetCheckAddress and pass it
 * to the presenter. The privacy link opens a rules screen for a result, and an Ok result ticks the
 * accept radio button.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Extensions.IntegrazioneFE;
using NewLoyalty.Droid.Application.Fibra.Adapters;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Fibra.leadACaldo;
using NewLoyalty.Fibra.leadACaldo.model;
using NewLoyalty.Models.Alert;

namespace NewLoyalty.Droid.Application.Fibra.Activity
{
    /// <summary>
    /// Implements the presenter's view interface and both adapters' listener interfaces, so that
    /// edits made inside the lists reach the presenter through this activity.
    /// </summary>
    [global::Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class LeadACaldoFibraActivity : BaseActivity, InterfaceLeadACaldoFibra, InfoUserAdapter.CheckInfoUserAdapterListener, CheckAddressAdapter.CheckAddressAdapterListener
    {
        /// <summary>
        /// Intent extra key for the lead type; VerificaCoperturaActivity.GoToLeadACaldo writes
        /// under this same constant before starting this screen.
        /// </summary>
        public const string TypeLeadFibra = "TypeLeadFibra";
        PresenterLeadACaldoFibra presenter;

        ImageView backIv;
        TextView titleTv;
        Button ctaBtn;
        TextView titlePageTv;
        TextView descTv;
        TextView campiObbligatoriTv;
        TextView informativaPrivacyTv;
        RadioButton accettoRb;
        RadioButton nonAccettoRb;
        LinearLayout domicilioLl;
        RecyclerView userInfoRv;
        TextView domicilioTitleTv;
        RecyclerView domicilioRv;
        CheckBox consensoCb;

        InfoUserAdapter infoUserAdapter;
        CheckAddressAdapter checkAddressAdapter;
        /// <summary>
        /// Models last pushed by the presenter. The change callbacks write into these same objects
        /// and send them back, so each stays null until its setter has run.
        /// </summary>
        CheckAddress checkAddress;
        InfoUserFibra infoUserFibra;
        ConditionInfoFibra condition;

        protected override bool SecureActivity => false;

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only an Ok result from the rules screen counts, and a cancel leaves the choice as it
            // was. Setting Checked raises CheckedChange, so OnConditionInfoChanged also reports
            // the new state to the presenter.
            if (requestCode == REGOLAMENTO_LOYALTY_REQUEST && resultCode.Equals(Result.Ok))
            {
                accettoRb.Checked = true;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LeadACaldoFibraLayout);

            TypeLeadFibra typeLeadFibra = Intent.GetExtra<TypeLeadFibra>(TypeLeadFibra);

            // The presenter is built first, but OnViewReady is called only after the views are
            // found and the listeners attached, so its calls back into the Set* methods land on
            // views that are already assigned.
            presenter = new PresenterLeadACaldoFibra(this, typeLeadFibra);
            InitActivity();
            Config();
            presenter.OnViewReady();
        }

        private void InitActivity()
        {
            backIv = FindViewById<ImageView>(Resource.Id.btn_dialog_cross);
            titleTv = FindViewById<TextView>(Resource.Id.title_toolbar);
            ctaBtn = FindViewById<Button>(Resource.Id.ctaBtn);
            titlePageTv = FindViewById<TextView>(Resource.Id.titleTv);
            descTv = FindViewById<TextView>(Resource.Id.textViewDesc);
            userInfoRv = FindViewById<RecyclerView>(Resource.Id.userInfoRv);
            domicilioTitleTv = FindViewById<TextView>(Resource.Id.domicilioTitleTv);
            domicilioLl = FindViewById<LinearLayout>(Resource.Id.domicilioLl);
            domicilioRv = FindViewById<RecyclerView>(Resource.Id.domicilioRv);
            campiObbligatoriTv = FindViewById<TextView>(Resource.Id.campiObbligatoriTv);
            informativaPrivacyTv = FindViewById<TextView>(Resource.Id.informativaPrivacyTv);
            consensoCb = FindViewById<CheckBox>(Resource.Id.consensoCb);
            accettoRb = FindViewById<RadioButton>(Resource.Id.accettoRb);
            nonAccettoRb = FindViewById<RadioButton>(Resource.Id.nonAccettoRb);
            // Both adapters start empty and are filled later by SetCenter and SetCheckAddress.
            infoUserAdapter = new InfoUserAdapter();
            checkAddressAdapter = new CheckAddressAdapter();
        }

        private void Config()
        {
            userInfoRv.SetLayoutManager(new LinearLayoutManager(this));
            userInfoRv.SetAdapter(infoUserAdapter);
            domicilioRv.SetLayoutManager(new LinearLayoutManager(this));
            domicilioRv.SetAdapter(checkAddressAdapter);
            ctaBtn.Click += CTA_Click;
            backIv.Click += BackIv_Click;
            // Each adapter reports user edits through this activity, to OnAddressCharInsert and
            // OnUserCharInsert.
            checkAddressAdapter.SetListener(this);
            infoUserAdapter.SetListener(this);
            // All three controls share one handler. It reads the state of all three, so every
            // change sends the full set of flags.
            accettoRb.CheckedChange += OnConditionInfoChanged;
            nonAccettoRb.CheckedChange += OnConditionInfoChanged;
            consensoCb.CheckedChange += OnConditionInfoChanged;
            informativaPrivacyTv.Click += InformativaTv_Click;
        }

        /// <summary>
        /// The hardware back button closes the screen directly without going through
        /// presenter.TapBack, which the toolbar cross uses.
        /// </summary>
        public override void OnBackPressed()
        {
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Runs on every start, including the return from the rules screen.
            presenter.OnAppear();
        }

        private void InformativaTv_Click(object sender, EventArgs e)
        {
            presenter.TapInformativa();
        }

        private void BackIv_Click(object sender, EventArgs e)
        {
            presenter.TapBack();
        }

        private void CTA_Click(object sender, System.EventArgs e)
        {
            HideKeyboard();
            presenter.TapProsegui();
        }

        public void GoToBack()
        {
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        public void GoToThankYouPage(ThankYouModel model)
        {
            ShowThankYouActivity(model);
        }

        public void SetCenter(InfoUserFibra infoUserFibra)
        {
            this.infoUserFibra = infoUserFibra;
            // Only the center list of the model is shown; the whole model is kept so
            // OnUserCharInsert can update it.
            infoUserAdapter.UpdateAdapter(infoUserFibra.center);
        }

        public void SetHeader(string title, string desc)
        {
            // Title and description arrive as HTML and are converted to styled text.
            titlePageTv.TextFormatted = Tools.GetSpannedFromHtml(title);
            descTv.TextFormatted = Tools.GetSpannedFromHtml(desc);
        }

        public void SetTitlePage(string title)
        {
            titleTv.Text = title;
        }

        public void SetButton(string title)
        {
            ctaBtn.Text = title;
        }

        public void SetFooter(ConditionInfoFibra condition)
        {
            // The model is kept so that OnConditionInfoChanged can write the widget states into
            // it.
            this.condition = condition;
            informativaPrivacyTv.TextFormatted = Tools.GetSpannedFromHtml(condition.header);
            accettoRb.TextFormatted = Tools.GetSpannedFromHtml(condition.labelFlagAccetto);
            nonAccettoRb.TextFormatted = Tools.GetSpannedFromHtml(condition.labelNonFlagAccetto);
            consensoCb.TextFormatted = Tools.GetSpannedFromHtml(condition.labelPrestaIlConsenso);
        }

        public void EnableButton(bool Enable)
        {
            ctaBtn.Enabled = Enable;
        }

        public void SetRequiredFieldsLabel(string title)
        {
            campiObbligatoriTv.Text = title;
        }

        public void SetCheckAddressTitle(string title)
        {
            domicilioTitleTv.TextFormatted = Tools.GetSpannedFromHtml(title);
        }

        public void SetCheckAddress(CheckAddress checkAddressModel)
        {
            checkAddress = checkAddressModel;
            // A null model hides the whole address section and also clears the stored address.
            if (checkAddressModel != null)
            {
                domicilioLl.Visibility = ViewStates.Visible;
                checkAddressAdapter.UpdateAdapter(checkAddressModel.center);
            }
            else
            {

                domicilioLl.Visibility = ViewStates.Gone;
            }
        }

        public void OnAddressCharInsert()
        {
            // Replaces the model's center list with the adapter's current list before sending the
            // whole address model to the presenter.
            checkAddress.center = checkAddressAdapter.GetList();
            presenter.ListenerAddress(checkAddress);
        }

        public void OnUserCharInsert()
        {
            infoUserFibra.center = infoUserAdapter.GetList();
            presenter.ListenerContactInfo(infoUserFibra);
        }

        private void OnConditionInfoChanged(object sender, EventArgs e)
        {
            // Writes all three widget states into the object stored by SetFooter. For example,
            // ticking only the consent box sends accetta false, non accetta false and consenso
            // true.
            condition.flagAccetta = accettoRb.Checked;
            condition.flagNonAccetta = nonAccettoRb.Checked;
            condition.flagPrestaIlConsenso = consensoCb.Checked;
            presenter.TapConditionInfo(condition);
        }

        public void GoToRegolamento(string TitleInformativa, string UrlInformativa, string ButtonInformativa)
        {
            // Passes the title, URL and button text under the KEY_ names to
            // RegolamentoLoyaltyActivity. The request code is the one OnActivityResult checks.
            Intent intent = new Intent(this, typeof(NewLoyalty.Droid.Application.Loyalty.Iscrizione.Fragments.RegolamentoLoyaltyActivity));
            intent.PutExtra("KEY_TITLE", TitleInformativa);
            intent.PutExtra("KEY_URL", UrlInformativa);
            intent.PutExtra("KEY_BUTTON", ButtonInformativa);
            this.StartActivityForResult(intent, REGOLAMENTO_LOYALTY_REQUEST);
            this.OverridePendingTransition(Resource.Animation.enter, Resource.Animation.stay);
        }
    }
}
