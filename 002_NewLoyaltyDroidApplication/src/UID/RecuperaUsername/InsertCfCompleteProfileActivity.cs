/*
 * The presenter is built with the legacy state and the e-mail and phone number carried by the
 * intent, and it fills the page through the view methods below once OnViewReady is called. Every
 * change of the tax-code field reaches the presenter, while Continue sends the code trimmed and
 * upper-cased. The next step is the OTP screen by e-mail or by phone. Each is given the contact,
 * the tax code and the legacy state as extras. The calculator works through the session's
 * registration request, and OnResume reads the code back.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Registration;
using NewLoyalty.Registration.Interface;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Completing the profile: the tax code it misses, checked against the profile's name and
    /// surname; "Non ricordo il mio codice fiscale" opens the tax-code calculator with them, and the
    /// code it works out fills the field on return.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class InsertCfCompleteProfileActivity : RecoveryFlowActivity, IInsertCfCompleteProfileView
    {
        private InsertCfCompleteProfilePresenter presenter;

        private TextView titleTv, descriptionTv, footerTv;
        private TextInputLayout nameIl, surnameIl, cfIl;
        private TextInputEditText nameEt, surnameEt, cfEt;
        private Button continueBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_insert_cf);
            titleTv = FindViewById<TextView>(Resource.Id.insert_cf_title_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.insert_cf_description_tv);
            nameIl = FindViewById<TextInputLayout>(Resource.Id.insert_cf_name_il);
            nameEt = FindViewById<TextInputEditText>(Resource.Id.insert_cf_name_et);
            surnameIl = FindViewById<TextInputLayout>(Resource.Id.insert_cf_surname_il);
            surnameEt = FindViewById<TextInputEditText>(Resource.Id.insert_cf_surname_et);
            cfIl = FindViewById<TextInputLayout>(Resource.Id.insert_cf_il);
            cfEt = FindViewById<TextInputEditText>(Resource.Id.insert_cf_et);
            continueBt = FindViewById<Button>(Resource.Id.insert_cf_continue_btn);
            footerTv = FindViewById<TextView>(Resource.Id.insert_cf_footer_tv);
            // Underlining makes the footer read as a link; the assignment replaces any other paint
            // flags.
            footerTv.PaintFlags = PaintFlags.UnderlineText;
            FindViewById<ImageView>(Resource.Id.insert_cf_back_iv).Click += (sender, e) => OnBackPressed();

            presenter = new InsertCfCompleteProfilePresenter(this);
            // The state and contacts are set before OnViewReady below; a missing extra reaches the
            // presenter as null.
            presenter.SetStateLegacy(StatoLegacy);
            presenter.SetEmail(Intent.GetStringExtra(KEY_EMAIL));
            presenter.SetPhoneNumber(Intent.GetStringExtra(KEY_PHONE));
            // The raw text goes here; only Continue trims and upper-cases it.
            cfEt.TextChanged += (sender, e) => presenter.SetCf(e.Text.ToString());
            continueBt.Click += (sender, e) =>
            {
                HideKeyboard();
                // For example, " abc12 " is sent as "ABC12".
                presenter.TapContinue(cfEt.Text.Trim().ToUpper()).ContinueWith(arg => { });
            };
            footerTv.Click += (sender, e) => presenter.NonRicordoCFClick();
            Tools.LayoutIfIsTablet(continueBt);
            presenter.OnViewReady();
        }

        /// <summary>
        /// Back from the calculator, its tax code fills the field.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // OnResume also runs right after OnCreate, and an empty or null code leaves the field
            // as the user typed it. Setting cfEt.Text fires TextChanged, so the presenter also
            // gets the new code through SetCf.
            var cf = presenter.GetCF();
            if (!string.IsNullOrEmpty(cf))
                cfEt.Text = cf;
        }

        public void EnableButton(bool enabled) => continueBt.Enabled = enabled;

        public void SetTitle(string title) => titleTv.TextFormatted = Tools.GetSpannedFromHtml(title);

        public void SetDescription(string description) => descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(description);

        public void SetTextFieldsTitle(string nameTitle, string usernameTitle, string cfTitle)
        {
            nameIl.Hint = nameTitle;
            // The parameter named usernameTitle becomes the surname field's hint.
            surnameIl.Hint = usernameTitle;
            cfIl.Hint = cfTitle;
        }

        public void SetButtonTitle(string title) => continueBt.Text = title;

        public void SetFooterTitle(string footerTitle) => footerTv.Text = footerTitle;

        public void SetTextFieldsNotEditable(string name, string surname)
        {
            // This only fills the two fields and does not change whether they can be edited.
            nameEt.Text = name;
            surnameEt.Text = surname;
        }

        /// <summary>
        /// The calculator (the registration's tax-code step) reads the name and surname from the
        /// registration request and leaves the code there.
        /// </summary>
        public void GoToCreaCF(string name, string surname)
        {
            // These overwrite any name and surname already in the session's registration request.
            SessionManager.Instance.RegisterRequest.Content.nome = name;
            SessionManager.Instance.RegisterRequest.Content.cognome = surname;
            GoToStatiLegacy(StatiLegacy.CodFisc);
        }

        /// <summary>
        /// SetFilters replaces the field's filters. Longer input, whether typed, pasted or set in
        /// OnResume, is cut to limitCF characters.
        /// </summary>
        public void SetLimitLenghtCF(int limitCF) => cfEt.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(limitCF) });

        public void GoToOtpThroughEmail(string email, string cf, StatiLegacy stateLegacy)
        {
            // ToString gives the member's name, so StatiLegacy.CodFisc becomes "CodFisc" and the
            // next screen must parse it by name; the phone route below does the same.
            Next(typeof(UsernameOtpThroughEmailCompleteProfileActivity), intent => intent.PutExtra(KEY_EMAIL, email).PutExtra(KEY_CF, cf).PutExtra(KEY_STATO_LEGACY, stateLegacy.ToString()));
        }

        public void GoToOtpThroughPhoneNumber(string phoneNumber, string cf, StatiLegacy stateLegacy)
        {
            Next(typeof(OtpThroughPhoneNumberCompleteProfileActivity), intent => intent.PutExtra(KEY_PHONE, phoneNumber).PutExtra(KEY_CF, cf).PutExtra(KEY_STATO_LEGACY, stateLegacy.ToString()));
        }

        public void EnabledCf(bool enable) => cfEt.Enabled = enable;
    }
}
