/*
 * Screen for the strong authentication step. The presenter decides which of the client-number and
 * contract-number fields are visible, supplies every label, judges the typed text and reports
 * errors; the activity only renders what it is told and forwards input. Each keystroke goes to
 * OnTextChanged tagged with the field it came from, focus changes drive the error display, and the
 * info icons and the accedi button share one click handler. The presenter is created before the
 * views are looked up, but OnViewReady is called only after InitUiRefs and ConfigUiRefs, because
 * its callbacks write straight into those fields.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Helper;
using NewLoyalty.Login;
using NewLoyalty.Login.AutenticazioneForte;
using NewLoyalty.Models.AlertPopUp;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.Login
{
    /// <summary>
    /// Strong authentication: the client number or the contract number of one of the customer's
    /// supplies. Opened from the login (extra provenience_login = type_login) or from the merge.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class StrongAuthenticationActivity : BaseActivity, IAutenticazioneForte, View.IOnClickListener
    {
        private AutenticazioneFortePresenter presenter;

        private TextView titleTv, descriptionTv;
        private LinearLayout clientNumberLayout, contractNumberLayout;
        private TextInputLayout clientNumberIl, contractNumberIl;
        private TextInputEditText clientNumberEt, contractNumberEt;
        private ImageView clientNumberInfoIv, contractNumberInfoIv;
        private Button accediBt;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_strong_authentication);
            // Only the exact UI_TYPE_LOGIN value in the UI_LOGIN_PROVENIENCE extra gives a Login
            // flow; any other value, or no extra at all, gives Merge.
            var type = Intent.GetStringExtra(Constants.UI_LOGIN_PROVENIENCE) == Constants.UI_TYPE_LOGIN ? TypeAuthentication.Login : TypeAuthentication.Merge;
            presenter = new AutenticazioneFortePresenter(this, type);
            InitUiRefs();
            ConfigUiRefs();
            presenter.OnViewReady();
        }

        private void InitUiRefs()
        {
            titleTv = FindViewById<TextView>(Resource.Id.activity_strong_auth_title_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.activity_strong_auth_description_tv);
            clientNumberLayout = FindViewById<LinearLayout>(Resource.Id.activity_strong_auth_client_number_layout);
            clientNumberIl = FindViewById<TextInputLayout>(Resource.Id.activity_strong_auth_client_number_il);
            clientNumberEt = FindViewById<TextInputEditText>(Resource.Id.activity_strong_auth_client_number_et);
            clientNumberInfoIv = FindViewById<ImageView>(Resource.Id.activity_strong_auth_client_number_info_iv);
            contractNumberLayout = FindViewById<LinearLayout>(Resource.Id.activity_strong_auth_contract_number_layout);
            contractNumberIl = FindViewById<TextInputLayout>(Resource.Id.activity_strong_auth_contract_number_il);
            contractNumberEt = FindViewById<TextInputEditText>(Resource.Id.activity_strong_auth_contract_number_et);
            contractNumberInfoIv = FindViewById<ImageView>(Resource.Id.activity_strong_auth_contract_number_info_iv);
            accediBt = FindViewById<Button>(Resource.Id.activity_strong_auth_accedi_btn);
        }

        private void ConfigUiRefs()
        {
            // e.Text is the field's full current text, not just the change, so the presenter
            // receives the whole value of the tagged field each time.
            clientNumberEt.TextChanged += (sender, e) => presenter.OnTextChanged(e.Text.ToString(), InputTextType.ClientNumber);
            contractNumberEt.TextChanged += (sender, e) => presenter.OnTextChanged(e.Text.ToString(), InputTextType.ContractNumber);
            // Errors are shown when the user leaves a field and hidden when one is entered again.
            clientNumberEt.FocusChange += FocusChanged;
            contractNumberEt.FocusChange += FocusChanged;
            clientNumberInfoIv.SetOnClickListener(this);
            contractNumberInfoIv.SetOnClickListener(this);
            accediBt.SetOnClickListener(this);
            Tools.LayoutIfIsTablet(accediBt);
        }

        /// <summary>
        /// Both fields share this handler, so the presenter is told only whether focus was gained
        /// or lost, not which field it was.
        /// </summary>
        private void FocusChanged(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
                presenter.OnFocusChanged();
            else
                presenter.OnCloseKeyboard();
        }

        public void OnClick(View v)
        {
            // Only the two info icons and the accedi button register this listener, and each id
            // maps to a single presenter call.
            switch (v.Id)
            {
                case Resource.Id.activity_strong_auth_client_number_info_iv:
                    presenter.InfoClientNumberTouched();
                    break;
                case Resource.Id.activity_strong_auth_contract_number_info_iv:
                    presenter.InfoContractNumberTouched();
                    break;
                case Resource.Id.activity_strong_auth_accedi_btn:
                    // The keyboard is hidden before the presenter acts, so it is gone before any
                    // navigation or pop-up the presenter starts.
                    HideKeyboard();
                    presenter.ActionButtonAccedi();
                    break;
            }
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed finishes the screen, and the call after it replaces the closing
            // animation with the SlideInBottom and SlideOutUp pair.
            base.OnBackPressed();
            OverridePendingTransition(Resource.Animation.SlideInBottom, Resource.Animation.SlideOutUp);
        }

        #region IAutenticazioneForte

        /// <summary>
        /// Back to the login below, which goes on with the token just stored (OnNewIntent).
        /// </summary>
        public void GoToLogin()
        {
            var intent = new Intent(this, typeof(LoginActivity));
            // ClearTop together with SingleTop reuses the LoginActivity already in the task and
            // closes every activity above it, this one included, instead of stacking a new login.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
            OverridePendingTransitionWithSlide();
        }

        public void GoToHome()
        {
            GoToStatiLegacy(StatiLegacy.Home, true);
        }

        public void InfoAlert(AlertPopUp model)
        {
            var intent = new Intent(this, typeof(PopUpActivity));
            // An Intent extra carries a string, not this object, so the model travels as JSON
            // under KEY_POP_UP_MODEL and has to be read back as an AlertPopUp.
            intent.PutExtra(PopUpActivity.KEY_POP_UP_MODEL, JsonConvert.SerializeObject(model));
            StartActivity(intent);
            OverridePendingTransition(Resource.Animation.SlideUp, Resource.Animation.FadeIn);
        }

        public void ShowClientNumberView(bool v)
        {
            // Gone, unlike Invisible, frees the space, so a hidden field takes no room and the
            // other field moves up.
            clientNumberLayout.Visibility = v ? ViewStates.Visible : ViewStates.Gone;
        }

        public void ShowContractNumberView(bool v)
        {
            contractNumberLayout.Visibility = v ? ViewStates.Visible : ViewStates.Gone;
        }

        public void EnableAccediButton(bool enabled)
        {
            accediBt.Enabled = enabled;
        }

        /// <summary>
        /// The colour is the field line's; the message goes on the field.
        /// </summary>
        public void ShowErrorClientNumberTextField(string errorMessage, string color)
        {
            // Setting Error shows the message under the field; HideError removes it by setting
            // null.
            clientNumberIl.Error = errorMessage;
        }

        public void ShowErrorContractNumberTextField(string errormessage, string color)
        {
            contractNumberIl.Error = errormessage;
        }

        public void HideError(string color)
        {
            // Both fields are cleared at once, whichever one showed the error.
            clientNumberIl.Error = null;
            contractNumberIl.Error = null;
        }

        public void TitleClientNumberTextField(string strongAuthClientNumberLabel)
        {
            // In a TextInputLayout the hint also serves as the field's floating label.
            clientNumberIl.Hint = strongAuthClientNumberLabel;
        }

        public void TitleContractNumberTextField(string strongAuthContractNumberLabel)
        {
            contractNumberIl.Hint = strongAuthContractNumberLabel;
        }

        public void SetDescriptionLabel(string strongAuthDescription)
        {
            // The description arrives as HTML and is shown with its formatting as spanned text.
            descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(strongAuthDescription);
        }

        public void SetTitleView(string strongAuthTitle)
        {
            titleTv.Text = strongAuthTitle;
        }

        public void SetTitleButton(string strongAuthClientNumberCTA)
        {
            accediBt.Text = strongAuthClientNumberCTA;
        }

        #endregion
    }
}
