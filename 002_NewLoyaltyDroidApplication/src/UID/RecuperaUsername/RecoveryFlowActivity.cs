using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Login;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Base of the pages of the username and password recovery and of the profile completion. Each
    /// page opens the next one for a result. The result page (thank-you or KO) answers with the
    /// screen the flow ends on (login or home): every page of the flow closes handing it back, and
    /// the page that was not opened for a result opens it, as LoginActivity.CloseTo does.
    /// </summary>
    public abstract class RecoveryFlowActivity : BaseActivity
    {
        public const string KEY_TOKEN = "TOKEN";
        public const string KEY_CONTACT = "KEY_CONTACT";
        public const string KEY_IS_PHONE = "KEY_IS_PHONE";
        public const string KEY_PASSWORD = "KEY_PASSWORD";
        public const string KEY_STATO_LEGACY = "KEY_STATO_LEGACY";
        public const string KEY_EMAIL = "KEY_EMAIL";
        public const string KEY_PHONE = "KEY_PHONE";
        public const string KEY_CF = "KEY_CF";

        private const int FLOW_REQUEST = 910;
        private const int THANK_YOU_REQUEST = 911;

        private ThankYouModel resultModel;

        protected override bool SecureActivity => false;

        /// <summary>
        /// The X-EH-TOKEN the previous page obtained for the codes of this one.
        /// </summary>
        protected string Token => Intent.GetStringExtra(KEY_TOKEN);

        protected StatiLegacy StatoLegacy => Enum.TryParse(Intent.GetStringExtra(KEY_STATO_LEGACY), out StatiLegacy state) ? state : StatiLegacy.Default;

        /// <summary>
        /// Opens the next page of the flow.
        /// </summary>
        protected void Next(Type page, Action<Intent> extras = null)
        {
            var intent = new Intent(this, page);
            extras?.Invoke(intent);
            StartActivityForResult(intent, FLOW_REQUEST);
            OverridePendingTransitionWithSlide();
        }

        /// <summary>
        /// The recovery and complete-profile results (typTypeRecovery RECOVERY_OR_COMPLETE_ACCESS_DATA),
        /// whose close events ThankYouWhiteActivity handles.
        /// </summary>
        public void ShowTYOrKOPage(ThankYouModel model) => ShowResultPage(typeof(ThankYouWhiteActivity), model);

        protected void ShowResultPage(Type page, ThankYouModel model)
        {
            resultModel = model;
            var intent = new Intent(this, page);
            intent.PutExtra(ThankYouActivity.KEY_THANK_YOU_MODEL, JsonConvert.SerializeObject(model));
            StartActivityForResult(intent, THANK_YOU_REQUEST);
            OverridePendingTransition(Resource.Animation.FadeIn, Resource.Animation.FadeOut);
        }

        /// <summary>
        /// A result page or a later page answered with the screen to go to: the flow ends. A changed
        /// username or password tells the login so (LoginActivity.CheckTypeLogin); a customer who
        /// changed them while logged in is logged out first.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode != Result.Ok || data?.Component == null || (requestCode != FLOW_REQUEST && requestCode != THANK_YOU_REQUEST))
                return;
            if (requestCode == THANK_YOU_REQUEST && resultModel?.typeThankYouPage == TypeThankYouPage.OK_PAGE && resultModel.CloseTypeEvent == CloseEventType.RECOVERY_ACCESS_DATA)
            {
                data.PutExtra(LoginActivity.KEY_CREDENZIALI_AGGIORNATE, true);
                if (SessionManager.Instance.IsUserLoggedIn())
                    await Logout();
            }
            EndFlow(data);
        }

        /// <summary>
        /// Closes this page of the flow towards the screen of the intent.
        /// </summary>
        protected void EndFlow(Intent target)
        {
            if (CallingActivity != null)
                SetResult(Result.Ok, target);
            else
                StartActivity(new Intent(target));
            Finish();
            OverridePendingTransitionWithSlide();
        }

        /// <summary>
        /// The e-mail or number typed is in use: the confirmation only asks for another one, so the
        /// page stays.
        /// </summary>
        public void ShowConfirmPage(ConfermaModel confermaModel)
        {
            var intent = new Intent(this, typeof(ConfermaActivity));
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(confermaModel));
            StartActivity(intent);
            OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.stay_in_place);
        }

        /// <summary>
        /// Pages whose presenter logs out after a credential change override it.
        /// </summary>
        protected virtual Task Logout() => Task.CompletedTask;

        /// <summary>
        /// Whether biometric sign-in is on.
        /// </summary>
        public bool CheckBiometrics() => LocalAuthentication.IsActive(this);

        public void GoToExsternalApp(string url)
        {
            OpenExternalLink(url);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            OverridePendingTransitionWithSlideOnClosing();
        }
    }
}
