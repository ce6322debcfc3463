/*
 * Runs the two-step loyalty enrollment with a single presenter. Step 1 shows config texts and
 * moves on to step 2. Step 2 prefills an email, validates it, tracks the terms checkbox and
 * submits the enrollment. Each action casts iview to the interface for its step, so step-2 actions
 * need the view to implement IIscrizioneLoyaltyStep2. The email and the checkbox state are kept in
 * fields, and together they decide whether the submit button is enabled. On submit, the presenter
 * enrolls the user, then resets and reloads the background Visore data. After that it either shows
 * the welcome coupon or closes the page.
 */
using NewLoyalty.Utils;
using System;
using System.Text;
using System.Threading.Tasks;
using NewLoyalty.Loyalty.Iscrizione.Interface;
using NewLoyalty.Presenter;
using NewLoyalty.Loyalty.Iscrizione.Interactor;
using static NewLoyalty.Registration.UniqueId.PageUsernamePresenter;
using NewLoyalty.Login;
using NewLoyalty.Managers.Dispositive;
using NewLoyalty.Helper.Dispositive;
using NewLoyalty.Interface;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Helper;
using NewLoyalty.Models.Rest;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Account.Model;

namespace NewLoyalty.Loyalty.Iscrizione.Presenter
{
    public class IscrizioneLoyaltyPresenter : NewLoyalty.Presenter.BaseNavigatorPresenter
    {
        private InteractorCouponBenvenuto interactor;
        private IIscrizioneLoyalty iview;

        /// <summary>
        /// Holds the last email that was typed or prefilled. CTAEntra submits this value.
        /// </summary>
        private string email;
        /// <summary>
        /// Holds the terms checkbox state. It starts false, so the button stays disabled until the
        /// box is checked.
        /// </summary>
        private bool flagCheck;
        ISharedSettingsManager sharedSetting = Helper.Boot.ServiceBoot.Instance.GetShareSettings;


        public IscrizioneLoyaltyPresenter(IIscrizioneLoyalty iview)
        {
            this.iview = iview;
            interactor = new InteractorCouponBenvenuto();
        }

        public void OnViewReady()
        {
            CleanNavigationFromPush();
        }

        public string TitleStep1
        {
            get
            {
                // Every read of this property also tracks the LOYALTY_INTRO analytics event.
                ConstantAnalytics.Loyalty(ConstantAnalytics.TypeTrackFornitura.LOYALTY_INTRO, null);
                return Managers.SessionManager.Instance.AppConfig.app.loyalty.loyaltyRegistrationTitleStep1;
            }
        }

        public string SubTitleStep1
        {
            get
            {
                string subTitle = Managers.SessionManager.Instance.AppConfig.app.loyalty.loyaltyRegistrationDescriptionStep1;
                // The name tag is replaced only when personal data is loaded. Otherwise the config
                // text is returned with the tag unreplaced, and a null or empty name is replaced
                // with an empty string.
                if (Managers.SessionManager.Instance.datiAnagraficiResponse != null)
                {
                    subTitle = TagManager.ReplaceString(subTitle, TAG.TAG_NAME, string.IsNullOrEmpty(Managers.SessionManager.Instance.datiAnagraficiResponse.name) ? "" : Managers.SessionManager.Instance.datiAnagraficiResponse.name);
                }
                return subTitle;
            }
        }

        public string ScopriLabel
        {
            get
            {
                return "Come funziona";
            }
        }

        public void CTALoVoglioClick()
        {
            (iview as IIscrizioneLoyaltyStep1).GoToIscrizioneLoyaltyStep2();
        }

        public void CTAScopriComeFunziona()
        {
            var url = Link.GetUrl("scopriLoyalty", true);
			(iview as IIscrizioneLoyaltyStep1).GoToScopriComeFunziona(url, "Scopri come funziona", ColorApp.MAGENTA);
        }

        public string ButtonRegalo
        {
            get
            {
                return "Iscriviti";
            }
        }

        public void OnStep2Starting()
        {
            // Starts the email prefill without waiting for it. The loader shown inside covers the
            // wait.
            GetEmailFromAccountAndGetDispositive().ContinueWith(arg =>
            {
            });
        }

        public string TitleStep2
        {
            get
            {
                // Every read also tracks the LOYALTY_ENTRA analytics event.
                ConstantAnalytics.Loyalty(ConstantAnalytics.TypeTrackFornitura.LOYALTY_ENTRA, null);
                return Managers.SessionManager.Instance.AppConfig.app.loyalty.loyaltyRegistrationTitleStep2;
            }
        }

        public string SubTitleStep2
        {
            get
            {
                return Managers.SessionManager.Instance.AppConfig.app.loyalty.loyaltyRegistrationDescriptionStep2;
            }
        }

        public string ButtonEntra
        {
            get
            {
                return Managers.SessionManager.Instance.AppConfig.app.loyalty.loyaltyRegistrationCtaLabelStep2;
            }
        }

        public string LabelEmail
        {
            get
            {
                return "Conferma la tua email";
            }
        }

        public string LabelAccettaITermini
        {
            get
            {
                return "Accetta i termini";
            }
        }

        public string LabelRegolamento
        {
            get
            {
                return "Ho letto e accetto il <u>Regolamento della Manifestazione e l’Informativa sulla Privacy</u>";
            }
        }

        /// <summary>
        /// The button needs both a valid email and a checked box. An empty email clears the error
        /// mark whatever the validation says. The button state is set before that empty check, so
        /// it still follows the validation result.
        /// </summary>
        public void EmailChanging(string email)
        {
            this.email = email;

            bool usernameIsValid = ValidateUsername();

            // A valid email shows no mark and an invalid one shows an error.
            ValidationField validationType = (usernameIsValid) ? ValidationField.none : ValidationField.error;

            (iview as IIscrizioneLoyaltyStep2)?.EnableButtonEntra(usernameIsValid && flagCheck);

            if (string.IsNullOrEmpty(email))
            {
                (iview as IIscrizioneLoyaltyStep2)?.ErrorEmail(ValidationField.none);
                return;
            }

            (iview as IIscrizioneLoyaltyStep2)?.ErrorEmail(validationType);
        }

        /// <summary>
        /// Validates the stored email field rather than a parameter, so the email must be assigned
        /// before this is called.
        /// </summary>
        private bool ValidateUsername()
        {
            return UtilityUniqueId.ValidateEmail(email);
        }

        public void CTARegolamento()
        {
            if (iview is IIscrizioneLoyaltyStep2)
            {
                var url = Link.GetUrl("regolamentoLoyalty", true);
                (iview as IIscrizioneLoyaltyStep2)?.GoToRegolamento("Regolamento di enelpremia WOW!", url, "Ho letto e accetto");
            }
        }

        public void CTACheck(bool flagCheck)
        {
            // Uses the new flag together with the stored email, and saves the flag so that later
            // EmailChanging calls can see it.
            bool validUser = flagCheck && ValidateUsername();
            this.flagCheck = flagCheck;
            if (iview is IIscrizioneLoyaltyStep2)
            {
                (iview as IIscrizioneLoyaltyStep2).EnableButtonEntra(validUser);
            }
        }

        public async Task CTAEntra()
        {
            if (iview is IIscrizioneLoyaltyStep2)
            {
                // Only a null or empty email stops the request here. Format and checkbox state are
                // checked only where the button is enabled.
                if (!string.IsNullOrEmpty(email))
                {
                    (iview as IIscrizioneLoyaltyStep2).Loader(true);
                    var result = await interactor.LoyEnroll(email);

                    // Continues only when enrollment returned a LoyEnrollResponse. Any other
                    // result just hides the loader.
                    if (result != null && result.Data is NewLoyalty.Home.Rest.LoyEnrollResponse)
                    {
                        NewLoyalty.Rest.BackgroundRequest.Instance.ResetServiceForSolrivex();
                        // Navigation waits until BackgroundGetVisore returns non-null. If it
                        // returns null, the page stays open and only the loader is hidden.
                        if (await NewLoyalty.Rest.BackgroundRequest.Instance.BackgroundGetVisore(NewLoyalty.Proxy.TypeRequest.AutomaticShowAlert) != null)
                        {
                            if (result.Data is NewLoyalty.Home.Rest.LoyEnrollResponse)
                            {
                                NewLoyalty.Home.Rest.LoyEnrollResponse check = result.Data as NewLoyalty.Home.Rest.LoyEnrollResponse;
                                // When a coupon is present, the presenter opens the welcome coupon
                                // and tracks LOYALTY_ISCRIVITI. Without a coupon, it just closes
                                // the page.
                                if (check.entityList != null && check.entityList.coupon != null)
                                {
                                    (iview as IIscrizioneLoyaltyStep2).GoToCouponBenvenuto(result.Data as NewLoyalty.Home.Rest.LoyEnrollResponse);
                                    ConstantAnalytics.Loyalty(ConstantAnalytics.TypeTrackFornitura.LOYALTY_ISCRIVITI, null);
                                }
                                else
                                {
                                    (iview as IIscrizioneLoyaltyStep2).DismissPage();
                                }
                            }
                        }
                    }
                    (iview as IIscrizioneLoyaltyStep2).Loader(false);
                }
            }
        }

        /// <summary>
        /// Picks the email in priority order. First comes the contact email, if its consent value
        /// is "si" in any letter case. Next comes the email from the SalesForce device
        /// configuration. Last comes the login email stored in the shared settings.
        /// </summary>
        public async Task GetEmailFromAccountAndGetDispositive()
        {
            (iview as IIscrizioneLoyaltyStep2).Loader(true);

            // login email control
            string loginEmail = sharedSetting.GetString("Login_user_email", true);

            string newEmail = "";

            // account email control
            var resultAccount = await InteractorCouponBenvenuto.GetContact();
            if (resultAccount != null)
            {
                if (resultAccount.Data is GetContactResponse)
                {
                    var checkResult = resultAccount.Data as GetContactResponse;
                    if (checkResult != null)
                    {
                        // A contact email without consent, for example consensoEmail "no", is
                        // ignored, and the search moves on to the device configuration.
                        if (checkResult.contatti != null && !string.IsNullOrEmpty(checkResult.contatti.email) && !string.IsNullOrEmpty(checkResult.contatti.consensoEmail) && checkResult.contatti.consensoEmail.ToLower().Equals("si"))
                        {
                            newEmail = checkResult.contatti.email;
                        }
                    }
                }
            }

            // dispositives email control
            if (string.IsNullOrEmpty(newEmail))
            {
                // Queried only when the contacts gave no usable email.
                var salesForceManager = SalesForceManager.GetDispositivesConfigurations(SalesForceHelper.GetChiaveServizio(3), null);
                var dispositivesConfigurationResult = await salesForceManager;

                if (dispositivesConfigurationResult != null && !string.IsNullOrEmpty(dispositivesConfigurationResult.IndirizzoEmail))
                {
                    newEmail = dispositivesConfigurationResult.IndirizzoEmail;
                }
            }

            // For example, with no consented contact email and no device email, the login email is
            // used. If the chosen value validates as a phone number, the field is shown empty.
            string prepopolatedEmail = (string.IsNullOrEmpty(newEmail)) ? loginEmail : newEmail;

            (iview as IIscrizioneLoyaltyStep2).SetEmail((UtilityUniqueId.ValidatePhoneNumberNew(prepopolatedEmail)) ? string.Empty : prepopolatedEmail);

            // Stores the chosen value and updates the error mark and the button as if the user had
            // typed it.
            EmailChanging(prepopolatedEmail);

            (iview as IIscrizioneLoyaltyStep2).Loader(false);
        }
    }
}
