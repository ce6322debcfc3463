/*
 * Drives the username-recovery screens and holds their validators. RecuperoUsernamePresenter takes
 * a fiscal code and calls the recovery interactor. On success it stores the returned account list
 * and the uppercased code in SessionManager's RegisterRequest.Content, then moves on.
 * PageUsernamePresenter reads that same session content to fill the result page, and when the user
 * chooses to change email or phone it requests an OTP over the other contact.
 * RecuperoPasswordPresenter validates an email or phone username, checks whether the account
 * exists and picks the matching recovery call, while UtilityUniqueId supplies the checks, several
 * of them using regex patterns stored base64-encoded under Link.GetUrl keys.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using NewLoyalty.Account;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.UniqueId
{
	/// <summary>
	/// Result page of username recovery; it expects RecuperoUsernamePresenter to have stored
	/// responseUsernameList in the session before OnViewReady runs.
	/// </summary>
	public class PageUsernamePresenter
	{
        private IUniquePageEmail view;

        /// <summary>
        /// Created in the constructor and shared by both OTP requests below.
        /// </summary>
        private readonly InteractorRecoveryAndCompleteProfile InteractorRecovery;

		//Titoli della seconda pagina Username
		public string titlePage => "Recupera username";

        /// <summary>
        /// Default subtitle pushed to the view by the constructor; OnViewReady replaces it only
        /// when the session list carries a non-empty subTitle.
        /// </summary>
        private string descPage => "La tua username di accesso è:";

        public string titleForm => "Email";

        public string titleButton => "Accedi";

		public string modifyUsernameUnderlinedLabel => "Modifica email";

		public string modifyNumberUnderlinedLabel => "Modifica cellulare";

		public string listUsernameTitle => "Ecco i tuoi username";

		/// <summary>
		/// The default subtitle is set here, before OnViewReady, which may overwrite it.
		/// </summary>
		public PageUsernamePresenter(IUniquePageEmail view)
		{
            this.view = view;
            InteractorRecovery = new InteractorRecoveryAndCompleteProfile();
            view.SetSubTitle(descPage);
		}

		public void OnViewReady()
		{
            ConstantAnalytics.RecuperaCredenzialiTrackState(ConstantAnalytics.Type.RecuperoUsernameStep2);
			// True only when the session list and its accounts array are both non-null and the
			// array has at least one item; a list with zero accounts leaves the login button
			// disabled and the edit footer hidden.
			bool hasResults = SessionManager.Instance.RegisterRequest.Content.responseUsernameList != null && SessionManager.Instance.RegisterRequest.Content.responseUsernameList.accounts != null && SessionManager.Instance.RegisterRequest.Content.responseUsernameList.accounts.Any();
			view.EnableButtonLogin(hasResults);
			// The footer is hidden first and shown again below only when there are results and
			// ShowEditUsername is true.
			view.ShowFooterEditIUsername(false);
			if (hasResults)
			{
				// A null or empty subTitle keeps the default descPage text.
				if (!string.IsNullOrEmpty(SessionManager.Instance.RegisterRequest.Content.responseUsernameList?.subTitle))
				{
					view.SetSubTitle(SessionManager.Instance.RegisterRequest.Content.responseUsernameList.subTitle);
				}
			}

			if (hasResults)
			{
                view.ShowFooterEditIUsername(SessionManager.Instance.RegisterRequest.Content.responseUsernameList.ShowEditUsername);
                // SetFormEmail receives the whole session list, not a single account.
                view.SetFormEmail(SessionManager.Instance.RegisterRequest.Content.responseUsernameList);
			}
            view?.SetListUsernameTitle(listUsernameTitle);
			// Runs whether or not there are results, and responseUsernameList is dereferenced
			// directly here, so it must already be set; for PHONE_NUMBER_NOT_FOUND the extra
			// description comes from the app config's recoveryAccessData.
			if (SessionManager.Instance.RegisterRequest.Content.responseUsernameList.typeItemUsernamePage == UIResponseUsernameList.TypeItemUsernamePage.PHONE_NUMBER_NOT_FOUND)
			{
				view?.SetDescriptionNotMigratedUser(SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUSernameDescriptionNotMigratedUser);
			}
		}

		public void TapLogin()
		{
            ConstantAnalytics.RecuperaCredenzialiAction(ConstantAnalytics.Type.ActionUsernameActionAccedi);
            // The stored email is cleared before leaving for login, so the shared register request
            // keeps no address from this flow.
            SessionManager.Instance.RegisterRequest.Content.email = string.Empty;
            view.GoToLogin();
        }

        //per tornare indietro
        public void TapBack()
        {
            view.GoToBack();
        }

		/// <summary>
		/// Changing the email is gated by an OTP sent to the stored real phone number; the OTP page
		/// opens only when that request succeeds.
		/// </summary>
		public async Task TapModifyEmail(string token)
		{
            var result = await CallOtpRequestWithNumber(token);
            if (result)
			{
				view?.OtpPageModifyEmail();
			}
		}

		/// <summary>
		/// Mirror case: changing the phone number sends the OTP to the stored real email.
		/// </summary>
		public async Task TapModifyNumber(string token)
		{
			bool flag = await CallOtpRequestWithEmail(token);
			if (flag)
			{
				view?.OtpPageModifyNumber();
			}
		}

		//PHONE_NUMBER
		private async Task<bool> CallOtpRequestWithNumber(string token)
		{
            view.Loader(true);
			var responde = await InteractorRecovery.OtpRequest(
				SessionManager.Instance.PhoneNumberReal,
                InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE,
                InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.RESET_USERNAME, token);
			
			view.Loader(false);
			if (responde != null)
			{
				return true;
			}
			if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
			{
				ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
			}
			return false;
		}

		//EMAIL
		private async Task<bool> CallOtpRequestWithEmail(string token)
		{
            view.Loader(true);
            var responde = await InteractorRecovery.OtpRequest(
				SessionManager.Instance.UserEmailReal,
                InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL,
                InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.RESET_USERNAME, token);
			
			view.Loader(false);
			if (responde != null)
			{
				return true;
			}
			if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
			{
				ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
			}
			return false;
		}

		//controller per la pagina della username per inserimento del CF
		public class RecuperoUsernamePresenter
		{
			private readonly InteractorRecoveryAndCompleteProfile InteractorRecovery;

			private readonly  IUniqueRecoveryEmail view;

			public string titlePage => "Recupera username";
			public string descPage => "Inserisci il tuo codice fiscale per recuperare il tuo account";
			public string titleForm => "Codice fiscale";
			public string titleButton => "Continua";
			public string footer => "<u>Domande frequenti</u>";

			public RecuperoUsernamePresenter(IUniqueRecoveryEmail view)
			{
				this.view = view;
                InteractorRecovery = new InteractorRecoveryAndCompleteProfile();
			}

			public void OnViewReady()
			{
                // Continue starts disabled and the input is capped at LimitCF characters; SetCf
                // re-enables it once the code validates.
                view.EnableButtonLogin(false);
				view.SetLimitLenghtCF(UtilityUniqueId.LimitCF);
                ConstantAnalytics.RecuperaCredenzialiTrackState(ConstantAnalytics.Type.RecuperoUsernameCF);
            }

            public void SetCf(string cf)
            {
                // Enables continue only when ValidateCf accepts the code, which trims and
                // uppercases it before matching.
                view.EnableButtonLogin(UtilityUniqueId.ValidateCf(cf));
            }
            public void TapDone(string cf)
            {
                ConstantAnalytics.RecuperaCredenzialiAction(ConstantAnalytics.Type.ActionUsernameActionCF);
                // The code is uppercased before the call, and the task runs without being awaited,
                // so TapDone returns at once.
                RecoveryUsername(cf.ToUpper()).ContinueWith(arg => { });
            }

			//chiamata al servizio di recupero username, nel caso di successo va alla username
			private async Task RecoveryUsername(string personalId, bool sendOTP = false)
			{
                view.Loader(true);
                var responseUsernameList = await InteractorRecovery.RecoveryUsername(personalId, false);
                view.Loader(false);
                if (responseUsernameList != null)
				{
					SessionManager.Instance.RegisterRequest.Content.responseUsernameList = responseUsernameList ;
					SessionManager.Instance.RegisterRequest.Content.cf = personalId.ToUpper();
					view.GoToEmail();
				}
				else
				{
					UIPresenter.ShowAlertErrorContattareIlSupporto();
				}
			}

            //per tornare indietro
            public void TapBack()
            {
                view.GoToBack();
            }

            public void TapDomandeFrequenti()
            {
                // Opens the FAQ link resolved from the domandiFrequenti key in an external app.
                view.GoToExsternalApp(Link.GetUrl("domandiFrequenti"));
            }
        }

		//controller x pagina username recupero passworrd
		public class RecuperoPasswordPresenter
		{
            /// <summary>
            /// Last value passed to SetUsername or TapDone; validation and the recovery call both
            /// read this field.
            /// </summary>
            private string username;
            private readonly IUniqueRecoveryPassword view;
            private readonly UIInteractor interactor;
            private readonly InteractorRegistrazione interactorRegistrazione;

            public string titlePage => "Recupera password";
			public string descPage => "Inserisci l’indirizzo email che hai usato per registrarti a Evvanix Energia.<br>Ti invieremo le istruzioni per impostare una nuova password.";
			public string titleForm => "Email";
			public string titleButton => "Continua";
			public string placeholderForm => "Inserisci email";
			public string footer => "<u>Domande frequenti</u>";

			public RecuperoPasswordPresenter(IUniqueRecoveryPassword view)
			{
				this.view = view;
				interactor = new UIInteractor();
                interactorRegistrazione = new InteractorRegistrazione();
            }

			public void OnViewReady()
			{
				// Resetting to an empty username puts the field in the neutral state and disables
				// the button before any input.
				SetUsername("");
                ConstantAnalytics.RecuperaCredenzialiTrackState(ConstantAnalytics.Type.RecuperoPassword);
            }

			public void SetUsername(string username)
			{
				this.username = username;
				// The result is computed first, but an empty username shows ValidationField.none
				// instead, so a blank field is not flagged as an error.
				var validationField = ValidateUsername() ? ValidationField.success : ValidationField.error;
				if (string.IsNullOrEmpty(username))
				{
					view.ErrorUsername(ValidationField.none);
				}
				else
				{
					view.ErrorUsername(validationField);
				}

				EnableButtonLogin();
			}

			private void EnableButtonLogin()
			{
				view.EnableButtonLogin(ValidateUsername());
			}

			/// <summary>
			/// Accepts either a valid email or a valid phone number, per
			/// UtilityUniqueId.ValidateUsername.
			/// </summary>
			private bool ValidateUsername()
			{
				return UtilityUniqueId.ValidateUsername(username);
			}

            public void TapDomandeFrequenti()
            {
                view.GoToExsternalApp(Link.GetUrl("domandiFrequenti"));
            }

            /// <summary>
            /// Looks up whether the account exists, then picks the recovery call by that result; a
            /// true outcome shows the thank-you page for the username, false shows the generic
            /// alert. The loader is toggled separately around each awaited call.
            /// </summary>
            private async Task<ExistsResultEnum> RecuperaCredenzialiAction()
            {
                view.Loader(true);
                ExistsResultEnum resultEsiste = await UIPresenter.ExistsAccountEvvanix(view, username);
                view.Loader(false);

				bool result = false;
				if (resultEsiste == ExistsResultEnum.EXIST)
				{
					view.Loader(true);
					// For an existing account the thank-you analytics state is tracked only when
					// this call returns true.
					result = await interactor.UIRecuperaPassword(username);
					view.Loader(false);
					if (result == true)
					{
						
						ConstantAnalytics.RecuperaCredenzialiTrackState(ConstantAnalytics.Type.RecuperoPasswordTYPage);
						
					}
				}
				else if (resultEsiste == ExistsResultEnum.NOTEXIST)
				{
					view.Loader(true);
					result = await interactor.RecuperaPassword(username);
					view.Loader(false);
				}
				else if (resultEsiste == ExistsResultEnum.OFFLINE)
				{
					// OFFLINE skips any recovery call yet still leads to the thank-you page; any
					// result other than the three handled here leaves result false and shows the
					// alert.
					result = true;
				}

				if (result)
				{
					ShowThankYouPage(username);
				}
				else
				{
					UIPresenter.ShowAlert();
				}
            
                // The lookup result is returned, but TapDone does not read the task's value.
                return resultEsiste;
            }

			/// <summary>
			/// Stores the final field value; if it fails validation nothing happens, so no request
			/// is sent and no analytics are recorded.
			/// </summary>
			public void TapDone(string username)
			{
				this.username = username;
				if (ValidateUsername())
				{
					ConstantAnalytics.RecuperaCredenzialiAction(ConstantAnalytics.Type.ActionRecuperoPassword);
					RecuperaCredenzialiAction().ContinueWith(arg => { }); 
				}
			}

            //schermata informativa "grazie" se la mail è inviata in modo corretto
            private void ShowThankYouPage(string email)
            {
                ThankYouModel thankYouModel = new ThankYouModel();
                thankYouModel.CloseTypeEvent = CloseEventType.RECUPERA_PASSWORD;
                thankYouModel.typeThankYouPage = TypeThankYouPage.OK_PAGE;
                thankYouModel.Title = "<b>Grazie!</b>";
                thankYouModel.SubTitle = "Ti abbiamo inviato una email all’indirizzo <email>.<br> Segui le indicazioni contenute nella email per completare la tua richiesta.";
                thankYouModel.FirstButton = "Accedi";

                thankYouModel.SubTitle = TagManager.ReplaceString(thankYouModel.SubTitle, Utils.TAG.TAG_EMAIL, email);

                view.ShowThankYouPage(thankYouModel);
            }
        }

		//utilty method x la userId
		public class UtilityUniqueId
		{
			/// <summary>
			/// Length of a fiscal code, used by RecuperoUsernamePresenter as the input limit.
			/// </summary>
			public static int LimitCF => 16;
			//valida username
			public static bool ValidateUsername(string username)
			{
				// True if either the inline email regex or the config-driven phone regex accepts
				// the value.
				return ValidateEmail(username) || ValidatePhoneNumber(username);
			}
			public static bool ValidateUsernameNew(string username)
			{
				// Like ValidateUsername, but the email side uses the regexUsernameEmail pattern
				// from config instead of the inline regex.
				return ValidateUsernameEmail(username) || ValidatePhoneNumber(username);
			}
            //valida email
            public static bool ValidateEmail(string email)
			{
				if (string.IsNullOrWhiteSpace(email))
				{
					return false;
				}
				return Regex.Match(email.Trim(), "^([\\w\\.\\-]+)@([\\w\\-]+)((\\.(\\w){2,50})+)$").Success;
			}
            //vaida numero cell
            public static bool ValidatePhoneNumber(string phoneNumber)
			{
				// Unlike ValidateEmail the input is not trimmed, so whitespace-only input reaches
				// the regex; null or empty returns false.
				if(!string.IsNullOrEmpty(phoneNumber)){
					// The pattern is re-read from the regexPhoneNumber key and decoded on every
					// call.
					var base64EncodedBytes = Convert.FromBase64String(Link.GetUrl("regexPhoneNumber", false));
					var regexPhoneNumber = Encoding.UTF8.GetString(base64EncodedBytes,0, base64EncodedBytes.Length);
				    return Regex.Match(phoneNumber, regexPhoneNumber).Success;
				}
				return false;
			}
            //vaida numero cell
            public static bool ValidatePhoneNumberNew(string phoneNumber)
            {
                if (!string.IsNullOrEmpty(phoneNumber))
                {
                    // Same scheme, reading the regexPhoneNumberNew key.
                    var base64EncodedBytes = Convert.FromBase64String(Link.GetUrl("regexPhoneNumberNew", false));
                    var regexPhoneNumber = Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);
                    return Regex.Match(phoneNumber, regexPhoneNumber).Success;
                }
                return false;
            }
            public static bool ValidatePhoneNumberRecoverPassword(string phoneNumber)
            {
                if (!string.IsNullOrEmpty(phoneNumber))
                {
                    // Same scheme, reading the regexPhoneNumberRecoverPassword key.
                    var base64EncodedBytes = Convert.FromBase64String(Link.GetUrl("regexPhoneNumberRecoverPassword", false));
                    var regexPhoneNumber = Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);
                    return Regex.Match(phoneNumber, regexPhoneNumber).Success;
                }
                return false;
            }
            public static bool ValidateUsernameEmail(string email)
			{
				if(!string.IsNullOrEmpty(email)){
					// Matches the raw, untrimmed value against the regexUsernameEmail pattern.
					var base64EncodedBytes = Convert.FromBase64String(Link.GetUrl("regexUsernameEmail", false));
                    var regexUsernameEmail = Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);             
					return Regex.Match(email, regexUsernameEmail).Success;
				}
				return false;
			}
			public static bool NewValidateUsernameEmail(string email)
			{
				if (!string.IsNullOrEmpty(email))
				{
					// Same as ValidateUsernameEmail but reads the new_regexUsernameEmail key.
					var base64EncodedBytes = Convert.FromBase64String(Link.GetUrl("new_regexUsernameEmail", false));
					var regexUsernameEmail = Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);
					return Regex.Match(email, regexUsernameEmail).Success;
				}
				return false;
			}
            //valida il codice fiscale
            public static bool ValidateCf(string cf)
			{
				if (string.IsNullOrEmpty(cf))
				{
					return false;
				}
				// Trimming and uppercasing first means a lowercase code with surrounding spaces is
				// judged like its trimmed uppercase form.
				var newCf = cf.Trim().ToUpper();

                var base64EncodedBytes = Convert.FromBase64String(Link.GetUrl("regexCF", false));
                var regexCF = Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);             
				return Regex.Match(newCf, regexCF).Success;
			}
            //valida codice fiscale con nome e cognome inserito
            public static bool ValidateCfWithNameAndSurname(string cf, string name, string surname)
            {
                bool isValid = false;
                if (ValidateCf(cf))
                {
                    if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(surname))
                        return isValid;

                    var consunantsSurname = GetConsonants(surname);
                    var consunantsName = GetConsonants(name);

                    if (string.IsNullOrEmpty(consunantsSurname) || string.IsNullOrEmpty(consunantsName))
                        return isValid;
                   
                    var calculatedCheckName = "";
                    var calculatedCodeSurname = "";

                    if (consunantsName.Length > 3)
                    {
                        // With more than three name consonants the 1st, 3rd and 4th are taken:
                        // Giovanni gives G, V, N, N, so GNN.
                        calculatedCheckName = consunantsName.Substring(0, 1) + consunantsName.Substring(2, 1) + consunantsName.Substring(3, 1);
                    }
                    else
                    {
                        // With three or fewer consonants, all are kept, then vowels fill up to
                        // three and X pads the rest: Ada gives D plus AA, so DAA; exactly three
                        // consonants takes no vowels.
                        calculatedCheckName += consunantsName;
                        var vowelsName = GetVowels(name);
                        calculatedCheckName += vowelsName.Substring(0, Math.Min(3 - consunantsName.Length, vowelsName.Length));

                        if (calculatedCheckName.Length < 3)
                        {
                            for (int _i = calculatedCheckName.Length; _i < 3; _i++)
                                calculatedCheckName += "X";
                        }
                    }

                    if (consunantsSurname.Length >= 3)
                    {
                        // The surname takes its first three consonants when it has at least three:
                        // Rossi gives RSS, while Fo gives F, then O, then one X, so FOX.
                        calculatedCodeSurname = consunantsSurname.Substring(0, 3);
                    }
                    else
                    {
                        calculatedCodeSurname += consunantsSurname;
                        var vowelsSurname = GetVowels(surname);
                        calculatedCodeSurname += vowelsSurname.Substring(0, Math.Min(3 - consunantsSurname.Length, vowelsSurname.Length));

                        if (calculatedCodeSurname.Length < 3)
                        {
                            for (int _i = calculatedCodeSurname.Length; _i < 3; _i++)
                                calculatedCodeSurname += "X";
                        }
                    }

                    // Positions 0 to 2 of the code hold the surname part and 3 to 5 the name part,
                    // so Rossi Giovanni must start with RSSGNN.
                    var cfCheckName = cf.Substring(3, 3);
                    var cfCheckSur = cf.Substring(0, 3);

                    if (!string.IsNullOrEmpty(calculatedCodeSurname) &&
                        !string.IsNullOrEmpty(calculatedCheckName) &&
                        !string.IsNullOrEmpty(cfCheckName) &&
                        !string.IsNullOrEmpty(cfCheckSur) &&
                        calculatedCodeSurname.ToUpper().Equals(cfCheckSur.ToUpper()) &&
                        calculatedCheckName.ToUpper().Equals(cfCheckName.ToUpper())
                        )
                    {
                        isValid = true;
                    }
                }

                return isValid;
            }

            //ripulisce la stringa dalle vocali
            private static string GetConsonants(string strFindConsonants)
            {
                char[] anConsonants = new char[]{ 'B','C','D','F','G','H','J','K','L','M','N','P','Q','R','S','T','V','W','X','Y','Z',
                'b','c','d','f','g','h','j','k','l','m','n','p','q','r','s','t','v','w','x','y','z'};

                string strOutput = string.Empty;

                foreach (char chr in strFindConsonants)
                {
                    for (int i = 0; i < anConsonants.Length; i++)
                        if (chr == anConsonants[i])
                            strOutput += chr;
                }

                return strOutput;
            }

            /// <summary>
            /// Keeps only the plain vowels a, e, i, o, u in either case, in order; accented vowels
            /// such as à are not counted.
            /// </summary>
            private static string GetVowels(string strFindVowels)
            {
                char[] anVowels = new char[] { 'a', 'e', 'i', 'o', 'u',
                'A','E','I','O','U'};

                string strOutput = string.Empty;

                foreach (char chr in strFindVowels)
                {
                    for (int i = 0; i < anVowels.Length; i++)
                        if (chr == anVowels[i])
                            strOutput += chr;
                }

                return strOutput;
            }
        }
	}
}
