/*
 * Presents the unique-profile screen: it loads the account linked to the logged-in username, shows
 * its email and phone, and handles username and password recovery, logout and profile deletion.
 * The loaded account's tax code is stored in SessionManager, and RecuperaUsername reads it from
 * there, so username recovery relies on CallProfileAccount having run first. Throughout, a
 * username counts as an email when it contains "@" and as a phone number otherwise. Every network
 * action brackets its call with the view's loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NewLoyalty.Account.ProfiloUnico;
using NewLoyalty.Enumerators;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration;
using NewLoyalty.Utils;

namespace NewLoyalty.Account.ProfiloUnico
{
    public class ProfiloUnicoPresenter
    {
        public const string ITEM_PROFILOUNICO = "Profilo Unico";
        public const string ITEM_CREDENZIALI = "Credenziali di accesso";

        IProfiloUnico iview;
        List<ItemDatiProfiloUnico> list = new List<ItemDatiProfiloUnico>();
        InteractorRecoveryAndCompleteProfile interactor = new InteractorRecoveryAndCompleteProfile();
        AccountInteractor interactorAccount = new AccountInteractor();

        public ProfiloUnicoPresenter(IProfiloUnico view)
        {
            iview = view;
        }

        public void OnViewReady()
        {            
            // Not awaited; the profile loads in the background, and the view is filled in when the
            // load completes.
            CallProfileAccount();
        }

        /// <summary>
        /// Only builds the confirmation content; the view shows it, and deletion happens only when
        /// EliminaProfilo is called.
        /// </summary>
        public void ConfirmPage()
        {
            ConfermaModel model = new ConfermaModel();
            model.Title = SessionManager.Instance.AppConfig.app.profiloUnico.titleElimina;
            model.SubTitle = "I dati del Profilo Unico verranno completamente eliminati e per accedere nuovamente all'App o all'Area Clienti sul sito Evvanix.it dovrai effettuare una nuova registrazione.";
            model.FirstButton = "Conferma";
            model.SecondButton = "Annulla";

            iview.ShowConfirmPage(model);
        }

        public async Task RecuperaUsername()
        {
            iview?.Loader(true);

            // Uses the tax code cached in the session by CallProfileAccount.
            await interactor.RecoveryUsername(SessionManager.Instance.CodiceFiscale, false);

            iview.Loader(false);
        }

        public async Task RecuperaPassword()
        {
            iview.Loader(true);
            var accountInteractor = new InteractorAccount();
            MatchResponse result;
            // An email username goes in the second Match slot; any other username goes in the
            // third.
            if (SessionManager.Instance.Username.Contains("@"))
            {
                result =
                    await
                        accountInteractor.Match(String.Empty, SessionManager.Instance.Username, String.Empty ,"1");
            }
            else
            {
                result =
                    await
                        accountInteractor.Match(String.Empty, String.Empty, SessionManager.Instance.Username, "1");
            }
            iview.Loader(false);

            // Runs even when Match returned null; CheckCredentialResult handles that case.
            CheckCredentialResult(result);
        }

        public void CheckCredentialResult (MatchResponse matchResponse)
        {
            try
            {
                // Parse failures, including those caused by a null response or null data, are
                // logged and do not stop the method; the null case returns just below.
                ExistsResultEnum checkResult = (ExistsResultEnum)Enum.Parse(typeof(ExistsResultEnum), matchResponse.data.match, true);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }


            if (matchResponse == null || matchResponse.data == null)
                return;

            // The second argument is false for an email username and true otherwise; the token
            // from the match is passed on.
            if (SessionManager.Instance.Username.Contains("@"))
            {
                this.iview.GoToChooseNewPassword(SessionManager.Instance.Username, false, matchResponse.data.token);
            }
            else this.iview.GoToChooseNewPassword(SessionManager.Instance.Username, true, matchResponse.data.token);
        }

        public string GetTitleSection()
        {
            return ITEM_PROFILOUNICO;
        }

        /// <summary>
        /// Cached between calls. If a later load returns no accounts, these fields keep their
        /// previous values. Before the first successful load, email and phoneNumber are null when
        /// passed to the view.
        /// </summary>
        string email;
        string phoneNumber;
        string cf;

        public async Task CallProfileAccount()
        {
            iview?.Loader(true);
            var username = SessionManager.Instance.Username;
            InteractorRecoveryAndCompleteProfile.CONTACT_TYPE contactType = username.Contains("@") ? InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL : InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE;
            var response = await this.interactor.CallProfileAccount(username, contactType);
            iview?.Loader(false);

            // Only a non-empty accounts list updates the cached fields; otherwise the view is
            // still called with whatever the fields held before.
            if (response != null && response.data != null && response.data.accounts != null && response.data.accounts.Count > 0)
            {
                Registration.Account account = null;
                if (contactType == InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE)
                {
                    // Picks the first account whose phone or email equals the username exactly; if
                    // none matches, all three fields are cleared.
                    account = response.data.accounts.Where(content => content.phoneNumber == SessionManager.Instance.Username).FirstOrDefault();
                }
                else
                {
                    account = response.data.accounts.Where(content => content.email == SessionManager.Instance.Username).FirstOrDefault();
                }

                email = string.Empty;
                phoneNumber = string.Empty;

                if (account != null)
                {
                    email = !string.IsNullOrEmpty(account.email) ? account.email : "";
                    phoneNumber = !string.IsNullOrEmpty(account.phoneNumber) ? account.phoneNumber : "";
                    List <Claims> claims = account.attributes?.FirstOrDefault()?.claims;
                    // The tax code is the value of the first claim of the first attribute, or ""
                    // when it is missing. It is written to the session for RecuperaUsername.
                    cf = (!string.IsNullOrEmpty(claims?.FirstOrDefault()?.value)) ? claims.FirstOrDefault().value : "";
                    SessionManager.Instance.CodiceFiscale = cf;
                }
                else
                {
                    email = string.Empty;
                    phoneNumber = string.Empty;
                    cf = string.Empty;
                }

            }

            iview.GetListProfiloUnico(email, phoneNumber);


        }

        public async Task Logout()
        {
            iview.Loader(true);
            await interactorAccount.Logout();
            iview.Loader(false);
        }

        public async Task EliminaProfilo()
        {            
            // Reads evvanixId from the stored login response, so a login must already have
            // completed.
            var evvanixId = SessionManager.Instance.loginResponse.evvanixId;
            iview.Loader(true);
            var result = await AccountInteractor.EliminaProfilo(evvanixId);
            iview.Loader(false);
            // A null result shows nothing here. On success, the thank-you page carries the
            // ELIMINA_PROFILO close event, so the view can react when the page is dismissed.
            if (result != null && result is NewLoyalty.Account.Model.DeleteProfileResponse)
            {

                ThankYouModel thankyouModel = new ThankYouModel();
                thankyouModel.CloseTypeEvent = CloseEventType.ELIMINA_PROFILO;
                thankyouModel.typeThankYouPage = TypeThankYouPage.OK_PAGE;
                thankyouModel.Title = "Il tuo Profilo Unico è stato cancellato.";
                thankyouModel.SubTitle = SessionManager.Instance.AppConfig.app.profiloUnico.subtitleThankYouPage;
                thankyouModel.FirstButton = "Chiudi";
                
                iview.ShowThankYouPage(thankyouModel);
            }

        }
    }
}
