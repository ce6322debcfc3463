/*
 * Presenter that fills an ICheckEmailPagamenti view with fixed Italian texts and the stored login
 * email, checks the email as the user edits it, and writes it into the payment model when a
 * payment starts. Bind is expected before the other calls, since it fills the view and sets the
 * first button state. CheckEmail replaces the stored email, so StartSiaPagamenti sends the last
 * value entered.
 */
using System;

using NewLoyalty.ServiziStatoConti.Rest;
using static NewLoyalty.Registration.UniqueId.PageUsernamePresenter;
using NewLoyalty.Login;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Models.Sia;

namespace NewLoyalty.Bollette.Presenter
{

	public class CheckEmailPagamentiPresenter
	{

		ICheckEmailPagamenti iCheckEmailPagamenti;

		private string title;

		private string email;

		private string description;

		private string buttonBackTitle;

		private string buttonContinueTitle;


		public CheckEmailPagamentiPresenter(ICheckEmailPagamenti iCheckEmailPagamenti)
		{
			this.iCheckEmailPagamenti = iCheckEmailPagamenti;
			title = "Solo un attimo";
			description = "Conferma o modifica la email sulla quale ricevere la notifica di pagamento";
			// The starting email is read from the shared setting "Login_user_email".
			email = ServiceBoot.Instance.GetShareSettings.GetString("Login_user_email", true);
			buttonBackTitle = "Indietro";
			buttonContinueTitle = "Continua";
		}

		/// <summary>
		/// Does nothing without a view. OnViewReady follows the text setters, and the button state
		/// comes last, from the current email.
		/// </summary>
		public void Bind()
		{
			if (iCheckEmailPagamenti == null)
			{
				return;
			}
			iCheckEmailPagamenti.SetTitle(String.IsNullOrEmpty(title) ? string.Empty : title);
			iCheckEmailPagamenti.SetEmail(String.IsNullOrEmpty(email) ? string.Empty : email);
			iCheckEmailPagamenti.SetDescription(String.IsNullOrEmpty(description) ? string.Empty : description);
			iCheckEmailPagamenti.SetButtonBackTitle(String.IsNullOrEmpty(buttonBackTitle) ? string.Empty : buttonBackTitle);
			iCheckEmailPagamenti.SetButtonContinueTitle(String.IsNullOrEmpty(buttonContinueTitle) ? string.Empty : buttonContinueTitle);
			iCheckEmailPagamenti.OnViewReady();
			EnableButton();
		}

		/// <summary>
		/// Overwrites paymentMail with the stored email without checking it again; pagamentiModel
		/// must not be null.
		/// </summary>
		public void StartSiaPagamenti(SiaPagamentiModel pagamentiModel)
		{
			pagamentiModel.paymentMail = email;
			iCheckEmailPagamenti.StartSiaPagamenti(pagamentiModel);
		}

		/// <summary>
		/// An empty email shows no error state, but the button still follows ValidateEmail either
		/// way.
		/// </summary>
		public void CheckEmail(string email)
		{
			this.email = email;
			ValidationField validation = ValidateEmail() ? ValidationField.none : ValidationField.error;
			if (String.IsNullOrEmpty(email))
			{
				this.iCheckEmailPagamenti.ErrorEmail(ValidationField.none);
			}
			else
			{
				this.iCheckEmailPagamenti.ErrorEmail(validation);
			}
			this.EnableButton();
		}

		private bool ValidateEmail()
		{
			return UtilityUniqueId.ValidateEmail(email);
		}

		private void EnableButton()
		{
			iCheckEmailPagamenti.EnableButton(ValidateEmail());
		}

		/// <summary>
		/// Callbacks the view must implement for this presenter.
		/// </summary>
		public interface ICheckEmailPagamenti
		{

			void StartSiaPagamenti(SiaPagamentiModel pagamentiModel);

			void SetTitle(string title);

			void SetEmail(string email);

			void SetDescription(string description);

			void SetButtonBackTitle(string buttonBackTitle);

			void SetButtonContinueTitle(string buttonContinueTitle);

			void OnViewReady();

			void EnableButton(bool isValid);

			void ErrorEmail(ValidationField validationField);

		}

	}

}
