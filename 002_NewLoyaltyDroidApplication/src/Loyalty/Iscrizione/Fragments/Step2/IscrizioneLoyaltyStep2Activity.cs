/*
 * Runs the second step of the loyalty enrollment, where the user enters an email and accepts the
 * rules. Edits, taps and checkbox changes are all forwarded to IscrizioneLoyaltyPresenter. The
 * presenter calls back through the IIscrizioneLoyaltyStep2 methods to mark the email field, enable
 * the enter button, fill the email or move to another screen. Opening the rules from their label
 * starts a separate screen, and an OK result from it ticks the checkbox, which reaches the
 * presenter like a manual tick.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Google.Android.Material.TextField;
using Android.Content.PM;
using Android.Text;
using Android.Content;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Home.Enums;
using System;
using Newtonsoft.Json;
using NewLoyalty.Login;
using NewLoyalty.Home.Rest;
using System.Threading.Tasks;
using NewLoyalty.Utils.Core;
using NewLoyalty.Loyalty.Iscrizione.Presenter;
using NewLoyalty.Loyalty.Iscrizione.Interface;

namespace NewLoyalty.Droid.Application.Loyalty.Iscrizione.Fragments.Step2 {
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class IscrizioneLoyaltyStep2Activity : BaseActivity, IIscrizioneLoyaltyStep2, View.IOnClickListener {
        protected override bool SecureActivity => false;

        // PRESENTER
        private IscrizioneLoyaltyPresenter presenter;

        // UI
        private ImageView backIv;

        private TextView titleTv;
        private TextView subTitleTv;

        private TextInputLayout emailTil;
        private EditText emailEt;

        private TextView accettaTerminiTv;
        private CheckBox regolamentoCb;
        private TextView regolamentoTv;

        private Button entraBt;

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // The presenter must exist before PopulateView, which reads every label and title from
            // it.
            presenter = new IscrizioneLoyaltyPresenter(this);
            SetContentView(Resource.Layout.activity_iscrizione_loyalty_step2);
            InitUiRefs();
            ConfigUiRefs();
            PopulateView();
            // Called only after the views are bound and the listeners attached, so a callback such
            // as SetEmail finds emailEt ready and its text change is reported back.
            presenter.OnStep2Starting();
        }

        protected override void OnResume() {
            base.OnResume();
            // Runs on every resume, including the return from the rules screen, after
            // OnActivityResult has already updated the checkbox.
            presenter.OnViewReady();
        }

        // Regular methodos

        private void InitUiRefs() {
            backIv = FindViewById<ImageView>(Resource.Id.back_iv);
            titleTv = FindViewById<TextView>(Resource.Id.title_tv);
            subTitleTv = FindViewById<TextView>(Resource.Id.subtitle_tv);
            emailTil = FindViewById<TextInputLayout>(Resource.Id.email_til);
            emailEt = FindViewById<EditText>(Resource.Id.email_et);
            accettaTerminiTv = FindViewById<TextView>(Resource.Id.accetta_termini_condizioni_tv);
            regolamentoCb = FindViewById<CheckBox>(Resource.Id.regolamento_cb);
            regolamentoTv = FindViewById<TextView>(Resource.Id.regolamento_tv);
            entraBt = FindViewById<Button>(Resource.Id.entra_bt);
            Tools.LayoutIfIsTablet(entraBt);
        }

        private void ConfigUiRefs() {
            backIv.SetOnClickListener(this);
            Tools.ExpandTouchArea(backIv, Helper.Constants.EXPAND_TOUCH_AREA_PX);
            emailEt.SetOnClickListener(this);
            regolamentoTv.SetOnClickListener(this);
            entraBt.SetOnClickListener(this);
            // TextChanged also fires when SetEmail writes the field, so text set by the presenter
            // is sent back to it through EmailChanging.
            emailEt.TextChanged += EmailEt_TextChanged;
            // Also fires when OnActivityResult ticks the box in code, so accepting on the rules
            // screen calls CTACheck(true) and hides the keyboard as a manual tick would.
            regolamentoCb.CheckedChange += RegolamentoCb_CheckedChange;
        }

        private void PopulateView() {
            titleTv.TextFormatted = Tools.GetSpannedFromHtml(presenter.TitleStep2);
            subTitleTv.TextFormatted = Tools.GetSpannedFromHtml(presenter.SubTitleStep2);

            emailTil.Hint = presenter.LabelEmail;
            accettaTerminiTv.Text = presenter.LabelAccettaITermini;
            regolamentoTv.TextFormatted = Tools.GetSpannedFromHtml(presenter.LabelRegolamento);
            entraBt.Text = presenter.ButtonEntra;
        }

        // Overrides

        public void OnClick(View v) {
            // Ids without a case here, such as email_et, do nothing on click.
            switch (v.Id) {
                case Resource.Id.entra_bt:
                    EntraInPositiveEnergy();
                    break;
                case Resource.Id.back_iv:
                    Close();
                    break;
                case Resource.Id.regolamento_tv:
                    ApriRegolamento();
                    break;
            }
        }

        /// <summary>
        /// The system back key takes the same path as the back arrow, so both use the slide-out
        /// transition.
        /// </summary>
        public override void OnBackPressed() {
            Close();
        }

        // Native type methodos

        public void Close() {
            Finish();
            // Called after Finish so the custom animation applies to this screen's closing.
            OverridePendingTransitionWithSlideOnClosing();
        }

        private void EmailEt_TextChanged(object sender, TextChangedEventArgs e) {
            // e.Text holds the whole current field content, not just the typed character, so the
            // presenter gets the full address on every change.
            presenter.EmailChanging(e.Text.ToString());
        }

        private void EntraInPositiveEnergy() {
            // Not awaited: the empty continuation only attaches to the task, so the click handler
            // returns at once.
            presenter.CTAEntra().ContinueWith((Task arg) => { });
        }

        private void RegolamentoCb_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) {
            presenter.CTACheck(e.IsChecked);
            HideKeyboard();
        }

        public void ApriRegolamento() {
            presenter.CTARegolamento();
        }

        // IIscrizioneLoyaltyStep2 methods

        public void ErrorEmail(ValidationField validation) {
            // The end drawable slot shows one of three states: the validation error icon for
            // error, a different icon for EMPTY, and nothing for any other value.
            if (validation.Equals(ValidationField.error)) {
                emailEt.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_input_validation_error_24dp, 0);
            } else if (validation.Equals(ValidationField.EMPTY)) {
                emailEt.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_mantello_error_singup, 0);
            } else {
                emailEt.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
            }
        }

        public void GoToCouponBenvenuto(LoyEnrollResponse model) {
            var intent = new Intent(this, typeof(CouponBenvenutoActivity));
            // The response is passed as a JSON string under KEY_COUPON, so the receiving screen
            // has to deserialize it with a matching type.
            intent.PutExtra("KEY_COUPON", JsonConvert.SerializeObject(model));
            StartActivity(intent);
            OverridePendingTransition(Resource.Animation.anim_slide_in_right, Resource.Animation.slide_out_left);
        }

        public void GoToRegolamento(string TitleRegolamento, string UrlRegolamento, string ButtonRegolamento) {
            var intent = new Intent(this, typeof(RegolamentoLoyaltyActivity));
            intent.PutExtra("KEY_TITLE", TitleRegolamento);
            intent.PutExtra("KEY_URL", UrlRegolamento);
            intent.PutExtra("KEY_BUTTON", ButtonRegolamento);
            // Started for a result with REGOLAMENTO_LOYALTY_REQUEST so that OnActivityResult can
            // recognise the return from this screen.
            StartActivityForResult(intent, REGOLAMENTO_LOYALTY_REQUEST);
            OverridePendingTransition(Resource.Animation.anim_slide_in_right, Resource.Animation.slide_out_left);
        }

        public void EnableButtonEntra(bool enable) {
            entraBt.Enabled = enable;
        }

        public void DismissPage() {
            // The home screen opens on the LOYALTY tab before this page closes.
            ShowHomeActivity(Tabs.LOYALTY, false);
            this.Finish();
        }

        public void SetEmail(string email) {
            emailEt.Text = email;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) {
            base.OnActivityResult(requestCode, resultCode, data);
            // Other request codes get only the base handling. A result other than Ok leaves the
            // checkbox as it was, so returning never unticks it.
            if (requestCode == REGOLAMENTO_LOYALTY_REQUEST) {
                if (resultCode.Equals(Result.Ok)) {
                    regolamentoCb.Checked = true;
                }
            }
        }
    }
}
