/*
 * One layout serves two flows, chosen once in OnCreate by whether the intent carries KEY_LINK_PSW.
 * Only one of the two presenters is created, and only that one receives the field, button and
 * footer events. The password flow gets its texts through the IPasswordRecovery setters. The
 * username flow copies them at once from public fields of its presenter. Back handling also
 * depends on which presenter exists, and all forward navigation goes through the base Next.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration.UniqueId;
using static NewLoyalty.Registration.UniqueId.PageUsernamePresenter;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// First page of the credential recovery, one field and a button. Opened with KEY_LINK_USN
    /// (NavigationManager.GoToRecoveryUsername) it asks for the tax code and lists its usernames
    /// (RecuperoUsernamePresenter); opened with KEY_LINK_PSW (GoToRecoveryPassword) it asks for the
    /// e-mail or mobile number whose password to change (PasswordRecoveryPresenter, which leads on to
    /// the new password and its code; RecuperoPasswordPresenter only mails a link).
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class UIDUsernameCFActivity : RecoveryFlowActivity, IUniqueRecoveryEmail, PasswordRecoveryPresenter.IPasswordRecovery
    {
        /// <summary>
        /// Only the presence of this key matters; its value is never read here.
        /// </summary>
        public const string KEY_LINK_PSW = "KEY_LINK_PSW";

        private RecuperoUsernamePresenter usernamePresenter;
        private PasswordRecoveryPresenter passwordPresenter;

        private TextView titleTv, descriptionTv, errorTv, footerTv;
        private TextInputLayout fieldIl;
        private TextInputEditText fieldEt;
        private Button continueBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_uid_username_cf);
            titleTv = FindViewById<TextView>(Resource.Id.uid_username_cf_title_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.uid_username_cf_description_tv);
            fieldIl = FindViewById<TextInputLayout>(Resource.Id.uid_username_cf_il);
            fieldEt = FindViewById<TextInputEditText>(Resource.Id.uid_username_cf_et);
            errorTv = FindViewById<TextView>(Resource.Id.uid_username_cf_error_tv);
            continueBt = FindViewById<Button>(Resource.Id.uid_username_cf_continue_btn);
            footerTv = FindViewById<TextView>(Resource.Id.uid_username_cf_footer_tv);
            FindViewById<ImageView>(Resource.Id.uid_username_cf_back_iv).Click += (sender, e) => OnBackPressed();
            Tools.LayoutIfIsTablet(continueBt);

            // HasExtra tests presence only, so any value under KEY_LINK_PSW selects the password
            // flow. Without the key the username flow runs.
            if (Intent.HasExtra(KEY_LINK_PSW))
            {
                passwordPresenter = new PasswordRecoveryPresenter(this);
                fieldEt.TextChanged += (sender, e) => passwordPresenter.SetUsername(e.Text.ToString());
                // The field text is trimmed at tap time, so surrounding spaces are not sent. For
                // example, " 12345 " goes to TapContinue as "12345".
                continueBt.Click += (sender, e) => passwordPresenter.TapContinue(fieldEt.Text.Trim());
                footerTv.Click += (sender, e) => passwordPresenter.TapDomandeFrequenti();
                passwordPresenter.Bind();
                passwordPresenter.OnViewReady();
            }
            else
            {
                usernamePresenter = new RecuperoUsernamePresenter(this);
                // The username presenter exposes its texts as fields rather than calling setters,
                // so they are copied into the views here, once.
                titleTv.Text = usernamePresenter.titlePage;
                descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(usernamePresenter.descPage);
                fieldIl.Hint = usernamePresenter.titleForm;
                continueBt.Text = usernamePresenter.titleButton;
                footerTv.TextFormatted = Tools.GetSpannedFromHtml(usernamePresenter.footer);
                fieldEt.TextChanged += (sender, e) => usernamePresenter.SetCf(e.Text.ToString());
                continueBt.Click += (sender, e) =>
                {
                    HideKeyboard();
                    usernamePresenter.TapDone(fieldEt.Text.Trim());
                };
                footerTv.Click += (sender, e) => usernamePresenter.TapDomandeFrequenti();
                usernamePresenter.OnViewReady();
            }
        }

        public override void OnBackPressed()
        {
            // usernamePresenter stays null in the password flow, so that flow goes straight to the
            // default back. In the username flow the presenter decides and can call GoToBack.
            if (usernamePresenter != null)
                usernamePresenter.TapBack();
            else
                GoToBack();
        }

        #region IUniqueRecoveryEmail

        public void EnableButtonLogin(bool enabled) => continueBt.Enabled = enabled;

        public void GoToEmail() => Next(typeof(PageUsernameActivity));

        /// <summary>
        /// This calls the base back directly. Going through this class's OnBackPressed would hand
        /// the tap to TapBack again instead of leaving.
        /// </summary>
        public void GoToBack() => base.OnBackPressed();

        /// <summary>
        /// Replaces every input filter of the field with a single length limit. For example, 16
        /// lets at most 16 characters be typed.
        /// </summary>
        public void SetLimitLenghtCF(int number) => fieldEt.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(number) });

        #endregion

        #region IPasswordRecovery

        public void SetTitle(string title) => titleTv.Text = title;

        public void SetDescription(string description) => descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(description);

        public void SetTitleForm(string titleForm) => fieldIl.Hint = titleForm;

        public void SetTitleButton(string titleButton) => continueBt.Text = titleButton;

        public void SetFooter(string titleFooter) => footerTv.TextFormatted = Tools.GetSpannedFromHtml(titleFooter);

        /// <summary>
        /// Only ValidationField.error shows the message. Every other value hides it with Gone, so
        /// it takes no space.
        /// </summary>
        public void ErrorUsername(ValidationField validation) => errorTv.Visibility = validation == ValidationField.error ? ViewStates.Visible : ViewStates.Gone;

        /// <summary>
        /// A null username empties the field.
        /// </summary>
        public void SetUsername(string username) => fieldEt.Text = username ?? string.Empty;

        public void GoToChooseNewPassword(string conta, bool isPhoneUsername, string token)
        {
            // conta is passed on as the contact, together with the flag and token, through the
            // same PutExtras that the next page reads.
            Next(typeof(UIDChoiceNewPasswordActivity), intent => UIDChoiceNewPasswordActivity.PutExtras(intent, conta, isPhoneUsername, token));
        }

        /// <summary>
        /// The notice of an account not in the unique profile (its password link is mailed):
        /// its button goes back to the login.
        /// </summary>
        public void ShowThankYouPage(ThankYouModel model) => ShowResultPage(typeof(ThankYouActivity), model);

        #endregion
    }
}
