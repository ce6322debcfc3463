/*
 * Runs the new-password step of recovery. It checks the password and its confirmation as the user
 * types, and the confirm button is enabled only when the password passes ValidPass and both texts
 * are equal. It then requests an OTP for the stored contact. SetPassword and SetConfirmPassword
 * share the two password fields and call into each other's checks, so typing them in either order
 * leaves the button state correct. The password itself is not sent with the OTP request; it is
 * passed to the OTP view together with the contact and token.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Models;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration.UniqueId
{
	public class UIDChoiceNewPasswordPresenter
	{
		public interface IUIDChoiceNewPassword : IBaseView
		{
			void SetTitle(string title);

			void SetDescription(string subtitle);

			void SetHintPassword(string hintPassword);

			void SetHintPasswordConfirm(string hintPasswordConfirm);

			void SetTitleButton(string titleButton);

			void EnableButton(bool enabled);

			void ErrorPassword(string msg);

			void ErrorPasswordConfirm(string msg);

			void GoToOTP(string password, string contact, bool isPhoneNumber, string token);
		}

		public string HintETPassword
		{
			get
			{
				return "Minimo 8 caratteri di cui uno maiuscolo ed un numero";

			}
		}

		private UIDChoiceNewPasswordPresenter.IUIDChoiceNewPassword iUIDChoiceNewPassword;
		private string password = string.Empty;
		private string confirmPassword = string.Empty;
		private InteractorRecoveryAndCompleteProfile interactorRecoveryPassword;

		public string Contact { get; set; }
		public bool IsPhoneUsername { get; set; }

		public UIDChoiceNewPasswordPresenter(UIDChoiceNewPasswordPresenter.IUIDChoiceNewPassword iUIDChoiceNewPassword, string contact, bool isPhoneUsername)
		{
			this.iUIDChoiceNewPassword = iUIDChoiceNewPassword;
			this.interactorRecoveryPassword = new InteractorRecoveryAndCompleteProfile();
			this.Contact = contact;
			this.IsPhoneUsername = isPhoneUsername;
		}

		public void Bind()
		{

			if (this.iUIDChoiceNewPassword == null)
			{
				return;
			}

			this.iUIDChoiceNewPassword.SetTitle("Modifica Password");
			this.iUIDChoiceNewPassword.SetDescription("Inserisci e conferma una nuova password per accedere all'App o all'Area Clienti su provider.example.<br>Ti ricordiamo che per effettuare correttamente il login hai a disposizione <b>10 tentativi</b> per inserire la password, superati i quali dovrai attendere qualche minuto prima di riprovare.");
			this.iUIDChoiceNewPassword.SetHintPassword("Nuova Password");
			this.iUIDChoiceNewPassword.SetHintPasswordConfirm("Conferma nuova Password");
			this.iUIDChoiceNewPassword.SetTitleButton("Conferma");
			this.iUIDChoiceNewPassword.EnableButton(false);
		}

		/// <summary>
		/// A valid password re-runs the confirmation check with the stored confirmation, so editing
		/// the password after the confirmation re-evaluates the match. An invalid one disables the
		/// button without touching the confirmation error.
		/// </summary>
		public void SetPassword(string password)
		{
			this.password = (password != null) ? password : string.Empty;
			if (!this.ValidPass())
			{
				this.iUIDChoiceNewPassword.EnableButton(false);
				this.iUIDChoiceNewPassword.ErrorPassword("Minimo 8 caratteri di cui uno maiuscolo ed un numero");
			}
			else
			{
				this.iUIDChoiceNewPassword.ErrorPassword(string.Empty);
				this.SetConfirmPassword(this.confirmPassword);
			}
		}

		/// <summary>
		/// A non-empty mismatch shows an error, while an empty confirmation only disables the
		/// button. The error clears only once both texts are equal. Two empty texts count as equal,
		/// but ValidPass then keeps the button off.
		/// </summary>
		public void SetConfirmPassword(string passTmp)
		{
			this.confirmPassword = (passTmp != null) ? passTmp : string.Empty;
			if (this.confirmPassword.Length > 0 && !this.confirmPassword.Equals(this.password))
			{
				this.iUIDChoiceNewPassword.EnableButton(false);
				this.iUIDChoiceNewPassword.ErrorPasswordConfirm("Le due password non coincidono");
			}
			if (!this.confirmPassword.Equals(this.password))
			{
				this.iUIDChoiceNewPassword.EnableButton(false);
				return;
			}
			this.iUIDChoiceNewPassword.ErrorPasswordConfirm(string.Empty);
			this.iUIDChoiceNewPassword.EnableButton(this.ValidPass());
		}

		private bool ValidPass()
		{
			// Needs a digit, a lowercase and an uppercase letter, so Password1 passes and
			// PASSWORD1 fails. With no leading anchor, the 8 to 30 length applies to an ending
			// part of the text, so a 40-character text passes when its last 30 characters meet
			// those rules.
			bool isValid = Regex.Match(this.password, "((?=.*\\d)(?=.*[a-z])(?=.*[A-Z]).{8,30})$").Success;
			Logger.Log("Password valid : " + isValid.ToString());
			return isValid;
		}

		/// <summary>
		/// Starts the OTP request without awaiting it.
		/// </summary>
		public void ConfrimTap(string token)
		{
			this.OtpRequest(token).ContinueWith(delegate(Task task)
			{

			});
		}

		/// <summary>
		/// The contact type follows IsPhoneUsername. In Mock mode the view moves to the OTP step
		/// whatever the response. Otherwise a null or empty response shows the generic alert,
		/// unless one is already visible, and any other text moves on.
		/// </summary>
		public async Task OtpRequest(string token)
		{
			this.iUIDChoiceNewPassword.Loader(true);

			string res = await this.interactorRecoveryPassword.OtpRequest(Contact, IsPhoneUsername ? InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE : InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL, InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.RESET_PASSWORD, token);

			this.iUIDChoiceNewPassword.Loader(false);
			if (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock)
			{
				this.iUIDChoiceNewPassword.GoToOTP(this.password, Contact, IsPhoneUsername, token);
			}
			else if (string.IsNullOrEmpty(res))
			{
				if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
				{
					ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), null, null, null);
				}
			}
			else
			{
				this.iUIDChoiceNewPassword.GoToOTP(this.password, Contact, IsPhoneUsername, token);
			}
		}
	}

}
