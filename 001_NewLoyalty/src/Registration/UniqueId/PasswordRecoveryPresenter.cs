/*
 * Drives the password recovery screen: it fills the view with texts, checks whether the typed
 * contact is an email address or a phone number, and on Continue looks the account up through
 * InteractorAccount.Match. The match result decides between a recovery request followed by a
 * thank-you page, an error alert, or moving the view to the new-password step with the returned
 * token. The fields contact and isPhoneUsername carry input between these steps. isPhoneUsername
 * is set only as a side effect of ValidateUsername, so validation must run before anything reads
 * it.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models;
using NewLoyalty.Models.Alert;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.UniqueId
{
	public class PasswordRecoveryPresenter
	{
		private string titlePage
		{
			get
			{
				return "Recupera password";
			}
		}

		private string descPage
		{
			get
			{
				// Read from the session's app configuration on each call, unlike the other page
				// texts, which are fixed.
				return SessionManager.Instance.AppConfig.app.recoveryAccessData.descriptionUsernamePage;
			}
		}

		private string titleForm
		{
			get
			{
				return "Inserisci e-mail o il numero di cellulare";
			}
		}

		private string titleButton
		{
			get
			{
				return "Continua";
			}
		}

		private string footer
		{
			get
			{
				return "<u>Domande frequenti</u>";
			}
		}

		public interface IPasswordRecovery : IBaseView
		{
			void SetTitle(string title);

			void SetDescription(string description);

			void SetTitleForm(string titleForm);

			void SetTitleButton(string titleButton);

			void SetFooter(string titleFooter);

			void ErrorUsername(ValidationField validation);

			void EnableButtonLogin(bool enabled);

			void SetUsername(string username);

			void GoToExsternalApp(string url);

			/// <summary>
			/// Receives the contact after phone normalization, the flag from the last validation
			/// and the token from the match response.
			/// </summary>
			void GoToChooseNewPassword(string conta, bool isPhoneUsername, string token);

			void ShowThankYouPage(ThankYouModel model);
		}

		private PasswordRecoveryPresenter.IPasswordRecovery iPasswordRecoveryView;

		private InteractorRegistrazione interactorRegistrazione;

		private InteractorRecoveryAndCompleteProfile interactorRecoveryPassword;

		/// <summary>
		/// Last text entered or submitted. TapContinue may rewrite it into international form
		/// before it is used for Match, RecuperaPassword and the thank-you text.
		/// </summary>
		private string contact;

		private bool isPhoneUsername;

		public PasswordRecoveryPresenter(PasswordRecoveryPresenter.IPasswordRecovery iPasswordRecovery)
		{
			this.iPasswordRecoveryView = iPasswordRecovery;
			this.interactorRegistrazione = new InteractorRegistrazione();
			this.interactorRecoveryPassword = new InteractorRecoveryAndCompleteProfile();
		}

		public void Bind()
		{
			if (this.iPasswordRecoveryView == null)
			{
				return;
			}
			this.iPasswordRecoveryView.SetTitle(this.titlePage);
			this.iPasswordRecoveryView.SetDescription(this.descPage);
			this.iPasswordRecoveryView.SetTitleForm(this.titleForm);
			this.iPasswordRecoveryView.SetTitleButton(this.titleButton);
			this.iPasswordRecoveryView.SetFooter(this.footer);
		}

		public void OnViewReady()
		{
			this.SetUsername("");
			ConstantAnalytics.RecuperaCredenzialiTrackState(ConstantAnalytics.Type.RecuperoPassword);
		}

		/// <summary>
		/// Empty input clears the error state with ValidationField.none rather than showing an
		/// error, but the button still follows ValidateUsername.
		/// </summary>
		public void SetUsername(string contact)
		{
			this.contact = contact;
			ValidationField validationField = (!this.ValidateUsername()) ? ValidationField.error : ValidationField.success;

			if (string.IsNullOrEmpty(contact))
			{
				this.iPasswordRecoveryView.ErrorUsername(ValidationField.none);
			}
			else
			{
				this.iPasswordRecoveryView.ErrorUsername(validationField);
			}

			this.EnableButtonLogin();
		}

		private void EnableButtonLogin()
		{
			this.iPasswordRecoveryView.EnableButtonLogin(this.ValidateUsername());
		}

		/// <summary>
		/// Email is tried first, so text accepted by both checks counts as an email. A successful
		/// check rewrites isPhoneUsername, and a failed one leaves it unchanged.
		/// </summary>
		private bool ValidateUsername()
		{
			if (PageUsernamePresenter.UtilityUniqueId.ValidateUsernameEmail(this.contact))
			{
				isPhoneUsername = false;
				return true;
			}else if (PageUsernamePresenter.UtilityUniqueId.ValidatePhoneNumberRecoverPassword(this.contact))
			{
				isPhoneUsername = true;
				return true;
			}

			return false;
		}

		public void TapDomandeFrequenti()
		{
			this.iPasswordRecoveryView.GoToExsternalApp(Models.AppConfig.Link.GetUrl("domandiFrequenti", true));
		}

		/// <summary>
		/// Validation runs on the raw text and sets isPhoneUsername before CompletePhoneNumber
		/// rewrites a phone contact. The lookup is not awaited, so this method returns before Match
		/// completes.
		/// </summary>
		public void TapContinue(string contact)
		{
			this.contact = contact;
			if (this.ValidateUsername())
			{
				ConstantAnalytics.RecuperaCredenzialiAction(ConstantAnalytics.Type.ActionRecuperoPassword);
				if (isPhoneUsername)
				{
					CompletePhoneNumber();
				}
				
				this.ExistsAccountEvvanix().ContinueWith(delegate (Task a)
				{
				   
				});
			}
		}

		/// <summary>
		/// Gives a phone contact without a plus sign an international prefix. A leading 00 becomes
		/// +, so 0039333123456 turns into +39333123456, and any other text gets +39, so 333123456
		/// turns into +39333123456. Text starting with + is left as entered, and so is a contact
		/// whose trimmed text fails the phone check.
		/// </summary>
		private void CompletePhoneNumber()
		{
			string text = this.contact.Trim();
			if (PageUsernamePresenter.UtilityUniqueId.ValidatePhoneNumberRecoverPassword(text))
			{
				if (!text.StartsWith("+") || text.StartsWith("00"))
				{
					if (text.StartsWith("00"))
					{
						text = text.Substring(2);
						this.contact = "+" + text;
					}
					else
					{
						this.contact = "+39" + text;
					}
				}
			}
		}

		/// <summary>
		/// Email goes in the second Match argument and phone in the third, with the other left
		/// empty according to isPhoneUsername.
		/// </summary>
		private async Task ExistsAccountEvvanix()
		{
			this.iPasswordRecoveryView.Loader(true);
			InteractorAccount account = new InteractorAccount();
			var response = await account.Match(string.Empty, isPhoneUsername ? string.Empty : this.contact, isPhoneUsername ? this.contact : string.Empty, "1");
			this.iPasswordRecoveryView.Loader(false);
			this.CheckCredentialResult(response);
		}

		/// <summary>
		/// A failed parse is logged and leaves the result at ERROR. This covers a null response,
		/// null data or unrecognised text, and case is ignored. NOTEXIST starts the recovery
		/// request, LEGACY shows a not-exists alert, ERROR shows the service alert, and any other
		/// value moves to the new-password step with data.token.
		/// </summary>
		public void CheckCredentialResult(MatchResponse matchResponse)
		{
			ExistsResultEnum existsResultEnum = ExistsResultEnum.ERROR;
			try
			{
				existsResultEnum = (ExistsResultEnum)Enum.Parse(typeof(ExistsResultEnum), matchResponse.data.match, true);
			}
			catch (Exception e)
			{
				Logger.Log(e);
			}

			if (existsResultEnum == ExistsResultEnum.NOTEXIST)
			{
				ServiceRecuperaPassword(this.contact).ContinueWith(delegate (Task a)
				{
				   
				});
			}
			else if (existsResultEnum == ExistsResultEnum.LEGACY)
			{
				this.DisplayError();
			}
			else if (existsResultEnum == ExistsResultEnum.ERROR)
			{
				ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), null, null, null);
			}
			else
			{
				this.iPasswordRecoveryView.GoToChooseNewPassword(this.contact, this.isPhoneUsername, matchResponse.data.token);
			}
		}

		private void DisplayError()
		{
			if (isPhoneUsername)
			{
				ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorUsernamePhoneNumberNotExistsRecoveryUsername(), null, null, null);
			}else
			{
				ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorUsernameNotExistsRecoveryUsername(), null, null, null);
			}
		}

		/// <summary>
		/// Receives contact, which can be a normalized phone number despite the parameter name. A
		/// failure shows the generic alert only if no alert is already visible.
		/// </summary>
		private async Task ServiceRecuperaPassword(string email)
		{
			this.iPasswordRecoveryView.Loader(true);
			bool succeeded = await this.interactorRecoveryPassword.RecuperaPassword(email);
			this.iPasswordRecoveryView.Loader(false);
			if (succeeded)
			{
				this.ShowThankYouPage();
			}
			else
			{
				this.ShowAlert();
			}
		}

		private void ShowAlert()
		{
			if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
			{
				ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), null, null, null);
			}
		}

		/// <summary>
		/// Every [EMAIL] marker in the configured description is replaced with contact. The
		/// analytics event is tracked after the page is handed to the view.
		/// </summary>
		private void ShowThankYouPage()
		{
			ThankYouModel thankYouModel = new ThankYouModel();
			thankYouModel.CloseTypeEvent = CloseEventType.RECUPERA_PASSWORD;
			thankYouModel.typeThankYouPage = TypeThankYouPage.OK_PAGE;
			thankYouModel.Title = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryPasswordUserNotMigratedTitleTYP;
			string text = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryPasswordUserNotMigratedDescriptionTYP;
			thankYouModel.SubTitle = text.Replace("[EMAIL]", this.contact);
			thankYouModel.FirstButton = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryPasswordUserNotMigratedButtonTYP;
			this.iPasswordRecoveryView.ShowThankYouPage(thankYouModel);
			ConstantAnalytics.Registrazione(ConstantAnalytics.Type.Esito_Recupera_Password);
		}
	}
}
