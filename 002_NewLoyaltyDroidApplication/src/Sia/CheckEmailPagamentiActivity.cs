/*
 * Confirms the receipt e-mail with CheckEmailPagamentiPresenter. OnCreate binds the presenter, and
 * the Set methods and OnViewReady are how it fills the screen. Every edit of the field goes back
 * to it for validation, and it answers through EnableButton and ErrorEmail. Continue gives the
 * presenter the payment data read from the launching intent, and the presenter hands the finished
 * model back through StartSiaPagamenti. CreateIntent and Model use the same extra key and JSON
 * form, so the caller reads the result with the same class that built the request.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Bollette.Presenter;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Login;
using NewLoyalty.Models.Sia;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.Sia
{
    /// <summary>
    /// Before paying: the e-mail that receives the payment receipt, confirmed or changed. Continue
    /// answers Ok with the payment data carrying that e-mail (KEY_PAGAMENTI_MODEL); back answers
    /// Canceled.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CheckEmailPagamentiActivity : BaseActivity, CheckEmailPagamentiPresenter.ICheckEmailPagamenti
    {
        /// <summary>
        /// The same key carries the payment model into this activity and back out in the Ok result.
        /// </summary>
        public const string KEY_PAGAMENTI_MODEL = "KEY_PAGAMENTI_MODEL";
        /// <summary>
        /// The request code the caller uses; it differs from SiaActivity's 910 and 912, so one
        /// OnActivityResult can tell the answers apart.
        /// </summary>
        public const int CHECK_EMAIL_REQUEST = 911;

        protected override bool SecureActivity => false;

        private CheckEmailPagamentiPresenter presenter;
        private TextView titleTv, descTv;
        private EditText emailEt;
        private Button backBtn, continueBtn;

        public static Intent CreateIntent(Context context, SiaPagamentiModel model)
        {
            return new Intent(context, typeof(CheckEmailPagamentiActivity)).PutExtra(KEY_PAGAMENTI_MODEL, JsonConvert.SerializeObject(model));
        }

        public static SiaPagamentiModel Model(Intent data)
        {
            // A missing intent or extra falls back to the JSON literal "null", which Json.NET
            // turns into a null model rather than an exception.
            return JsonConvert.DeserializeObject<SiaPagamentiModel>(data?.GetStringExtra(KEY_PAGAMENTI_MODEL) ?? "null");
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_check_email_pagamenti);
            titleTv = FindViewById<TextView>(Resource.Id.check_email_pagamenti_title_tv);
            descTv = FindViewById<TextView>(Resource.Id.check_email_pagamenti_desc_tv);
            emailEt = FindViewById<EditText>(Resource.Id.check_email_pagamenti_email_et);
            backBtn = FindViewById<Button>(Resource.Id.check_email_pagamenti_back_btn);
            continueBtn = FindViewById<Button>(Resource.Id.check_email_pagamenti_continue_btn);
            presenter = new CheckEmailPagamentiPresenter(this);
            // The text listener is attached after Bind. Any address the presenter sets through
            // SetEmail while binding does not raise a CheckEmail call.
            presenter.Bind();
            // The whole current text is validated on every change, not just the typed character.
            emailEt.TextChanged += (sender, e) => presenter.CheckEmail(e.Text.ToString());
            backBtn.Click += (sender, e) => OnBackPressed();
            // Reads the model from this activity's own launching intent on every tap; the result
            // is whatever model the presenter passes to StartSiaPagamenti.
            continueBtn.Click += (sender, e) => presenter.StartSiaPagamenti(Model(Intent));
        }

        public override void OnBackPressed()
        {
            // Canceled carries no data, so Model on that result gives null.
            SetResult(Result.Canceled);
            Finish();
        }

        public void StartSiaPagamenti(SiaPagamentiModel pagamentiModel)
        {
            // Ok with the model serialised under the same key CreateIntent used, so the caller
            // reads it with Model.
            SetResult(Result.Ok, new Intent().PutExtra(KEY_PAGAMENTI_MODEL, JsonConvert.SerializeObject(pagamentiModel)));
            Finish();
        }

        public void SetTitle(string title) => titleTv.Text = title;

        public void SetEmail(string email) => emailEt.Text = email;

        public void SetDescription(string description) => descTv.Text = description;

        public void SetButtonBackTitle(string buttonBackTitle) => backBtn.Text = buttonBackTitle;

        public void SetButtonContinueTitle(string buttonContinueTitle) => continueBtn.Text = buttonContinueTitle;

        public void OnViewReady()
        {
            // Focus goes to the address field so the user can edit it straight away.
            emailEt.RequestFocus();
        }

        public void EnableButton(bool isValid) => continueBtn.Enabled = isValid;

        /// <summary>
        /// A wrong address shows the error icon in the field, as the registration's e-mail page does.
        /// </summary>
        public void ErrorEmail(ValidationField validationField)
        {
            // The arguments are left, top, right and bottom resources: only an error puts the icon
            // at the right, and any other state passes 0, which clears it.
            emailEt.SetCompoundDrawablesWithIntrinsicBounds(0, 0, validationField == ValidationField.error ? Resource.Drawable.icon_error_check_registrazione_account : 0, 0);
        }
    }
}
