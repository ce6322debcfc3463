/*
 * Handles the security-code page that follows the phone-number step, both for registration (the
 * default `emailType`) and for a second flow that continues to an email page. `CheckOTP` gates the
 * continue button on code length. `TapDone` starts `OtpVerify` without waiting, and the outcome
 * reaches the user only through view callbacks. In registration, `OtpVerify` either creates the
 * account from the data collected in the session, saves a corrected phone number, or opens the
 * merge page. `TapNonRicevCod` re-requests a code for registration or calls the username recovery
 * service otherwise. The link embedded in `Informativa` uses a marker URL that
 * `ShouldInteractWithUrl` recognises to send the user back to the number page.
 */
using System;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using System.Threading.Tasks;

namespace NewLoyalty.Registration
{
    public class OTPPresenter
    {
        public string TitlePage {
            get{
                return "Codice di sicurezza";
            }
        }
       
        public string footerLabel
        {
            get
            {
                return "Non hai ancora ricevuto l’SMS? Invia di nuovo";
            }
        }

        public string button_Done
        {
            get
            {
                return "Continua";
            }
        }

        public string placeholder
        {
            get
            {
                return "Inserisci SMS PIN";
            }
        }

        private ICheckOTP view;
        private InteractorRegistrazione interactor;

        /// <summary>
        /// Selects between the registration behaviour and the other flow in every public method. It
        /// is fixed at construction.
        /// </summary>
        private EmailType emailType;


        public OTPPresenter(ICheckOTP view , EmailType emailType = EmailType.registrazione)
        {
            this.view = view;
            this.emailType = emailType;
            interactor = new InteractorRegistrazione();
        }

       
        /// <summary>
        /// In registration, the returned HTML contains an anchor whose href is `PAGE_NUMBER`, so
        /// tapping it reaches `ShouldInteractWithUrl`. Otherwise a configured template is used,
        /// with `[NUMBER]` replaced by the session's hidden-form phone number.
        /// </summary>
        public string Informativa()
        {
            if(emailType == EmailType.registrazione)
            {
                return "Non sbagliare! Hai <b>5 tentativi</b>, dopo di che dovrai farti inviare un nuovo codice.<br> Hai inserito un numero di telefono sbagliato? <a href=" + PAGE_NUMBER + "> <u>Clicca qui</u></a> per modificarlo.";
            }
            else
            {
                return SessionManager.Instance.AppConfig.app.recoveryAccessData.modifyEmailSubtileThroughNumber.Replace("[NUMBER]", SessionManager.Instance.RegisterRequest.Content.phoneNumberHide);
            }
        }

        /// <summary>
        /// The button stays disabled until `CheckOTP` accepts the typed code. The analytics state
        /// is logged only in registration.
        /// </summary>
        public void OnViewReady()
        {
            view.EnableButton(false);
            if (emailType == EmailType.registrazione)
            {
                ConstantAnalytics.Registrazione(ConstantAnalytics.Type.Otp_TrackState);
            }
        }

        /// <summary>
        /// Branches first on `emailType`, then on the session's registration type.
        /// `PrimaRegistrazione` submits the full account, `RettificaNumero` saves the phone number,
        /// any other type opens the merge URL, and the non-registration flow goes straight to the
        /// email page.
        /// </summary>
        private async Task OtpVerify(string otp)
        {
            // The loader is turned off only in the PrimaRegistrazione branch and inside SavePhoneNumber; the
            // merge and email paths leave it to the next page.
            view.Loader(true);
            if (emailType == EmailType.registrazione)
            {
                if (SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione == TipoRegitrazione.PrimaRegistrazione)
                {
                    // The typed code is sent together with the `verificationId` stored in the
                    // session, so the service can match it to the code that was sent.
                    var request = new NuovaRegistrationAccountRequest
                    {
                        Content = new NuovaRegistrationAccountRequest.DataContent
                        {
                            verificationId = SessionManager.Instance.RegisterRequest.Content.verificationId,
                            code = otp,
                        }
                    };

                    request.Content.account = new NuovaRegistrationAccountRequest.RequestAccountRegistration
                    {
                        personalId = SessionManager.Instance.RegisterRequest.Content.cf,
                        personalIdCountry = "IT",
                        email = SessionManager.Instance.RegisterRequest.Content.email,
                        phoneNumber = SessionManager.Instance.RegisterRequest.Content.phoneNumber,

                    };
                    request.Content.profile = new NuovaRegistrationAccountRequest.RequestProfileRegistration
                    {
                        email = SessionManager.Instance.RegisterRequest.Content.email,
                        password = SessionManager.Instance.RegisterRequest.Content.password,
                        firstName = SessionManager.Instance.RegisterRequest.Content.nome,
                        lastName = SessionManager.Instance.RegisterRequest.Content.cognome,
                        countryCode = SessionManager.Instance.RegisterRequest.Content.countryCode,
                        phoneNumber = SessionManager.Instance.RegisterRequest.Content.phoneNumber,
                        preferredContactType = "EMAIL",
                        attributes = new System.Collections.Generic.List<NuovaRegistrationAccountRequest.Attributes>
                    {
                        new NuovaRegistrationAccountRequest.Attributes
                        {
                            country = SessionManager.Instance.RegisterRequest.Content.country,
                            claims = new System.Collections.Generic.List<NuovaRegistrationAccountRequest.Claims>
                             {
                                new NuovaRegistrationAccountRequest.Claims
                                {
                                    // The claim carries the tax code in upper case, while
                                    // `account.personalId` above sends it as stored. A null code
                                    // gives a null claim value rather than throwing.
                                    name = "personalId",
                                    value = SessionManager.Instance.RegisterRequest.Content.cf?.ToUpper()
                                }
                             }
                        }
                    },
                        consents = SessionManager.Instance.RegisterRequest.Content.listConsent
                    };
                    var result = await interactor.NuovaRegistrationAccount(request);
                    view.Loader(false);
                    // `OK` shows the thank-you page with the session email substituted for `{0}`.
                    // `ERROR` shows the generic service alert. Every other result is passed to
                    // `ExistPagePrimaRegistrazione`.
                    if (result == InteractorRegistrazione.RisultatoRegistrazione.OK)
                    {
                        ConstantAnalytics.Registrazione(ConstantAnalytics.Type.Esito_TrackState_ok);
                        var model = new NewLoyalty.Models.Alert.ThankYouModel
                        {
                            CloseTypeEvent = NewLoyalty.Models.Alert.CloseEventType.REGISTRAZIONE,
                            typeThankYouPage = Models.Alert.TypeThankYouPage.OK_PAGE,
                            Title = "<b>Grazie!</b>",
                            SubTitle = "Il tuo Profilo Unico è stato creato. <br><br>Abbiamo inviato un messaggio all'indirizzo: <br><b>{0}</b> <br><br><b>Controlla l'email e clicca sul link</b> di conferma per attivare il tuo Profilo Unico e accedere a tutti i servizi digitali dell'App e dell'Area Clienti su evvanix.it <br><br>Per <b>velocizzare</b> l'accesso, potrai impostare il <b>riconoscimento del tuo viso o impronta digitale</b> (se compatibili con il tuo dispositivo).".Replace("{0}", SessionManager.Instance.RegisterRequest.Content.email),
                            FirstButton = "Chiudi"
                        };
                        view.GoToThankYouPage(model);
                    }
                    else if (result == InteractorRegistrazione.RisultatoRegistrazione.ERROR)
                    {
                        // Skipping the alert when one is already visible avoids stacking a second
                        // alert over the first.
                        if (!Helper.Boot.ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                        {
                            Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare(), null, null, null);
                        }
                    }
                    else
                    {
                        ExistPagePrimaRegistrazione(result);
                    }
                }
                else
                {
                    if (SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione == TipoRegitrazione.RettificaNumero)
                    {
                        await SavePhoneNumber();
                    }
                    else
                    {
                        view.GoToMerge(UrlKeys.GetUrlMerge);
                    }
                }
            }
            else
            {
                view.GoToEmail();
            }
        }

        /// <summary>
        /// Maps each duplicate-data result to a confirmation page that shares a configured title.
        /// Each case has its own two buttons, configured subtitle and `TypeConfirmPage`, which
        /// tells the view which choice follows. A result matching none of the three cases shows
        /// nothing.
        /// </summary>
        void ExistPagePrimaRegistrazione(InteractorRegistrazione.RisultatoRegistrazione result)
        {
            var confirm = new NewLoyalty.Models.Alert.ConfermaModel()
            {
                Title = SessionManager.Instance.AppConfig.app.completeProfile.regi_title_alert,
                ShowCancelButton = true,
            };
            if (result == InteractorRegistrazione.RisultatoRegistrazione.EXIST_EMAIL)
            {
                confirm.FirstButton = "Modifica email";
                confirm.SecondButton = "Recupera password";
                confirm.SubTitle = SessionManager.Instance.AppConfig.app.completeProfile.prima_regi_desc_usn;
                view.ShowExistsPage(confirm, TypeConfirmPage.EMAIL_ESISTENTE);
            }
            else if (result == InteractorRegistrazione.RisultatoRegistrazione.EXIST_CF)
            {
                confirm.FirstButton = "Modifica codice fiscale";
                confirm.SecondButton = "Recupera username";
                confirm.SubTitle = SessionManager.Instance.AppConfig.app.completeProfile.prima_regi_desc_cf;
                view.ShowExistsPage(confirm, TypeConfirmPage.CF_ESISTENTE);
            }
            else if (result == InteractorRegistrazione.RisultatoRegistrazione.EXIST_PHONENUMBER)
            {
                confirm.FirstButton = "Modifica cellulare";
                confirm.SecondButton = "Recupera password";
                confirm.SubTitle = SessionManager.Instance.AppConfig.app.completeProfile.prima_regi_desc_numberPhone;
                view.ShowExistsPage(confirm, TypeConfirmPage.NUMBERPHONE_ESISTENTE);

            }


            confirm.ShowCancelButton = true;
        }

        /// <summary>
        /// Sends the stripped session number to `UpdatePhoneNumber`, toggling the loader around the
        /// call. `otp_ko` shows the OTP error alert, `error` shows the service alert, and `otp_ok`
        /// builds and shows the success page.
        /// </summary>
        async Task<OtpResult> SavePhoneNumber()
        {
            view.Loader(true);
            var result = await interactor.UpdatePhoneNumber(SessionManager.Instance.RegisterRequest.Content.phoneNumber.StripNumber());
            view.Loader(false);
            var model = new NewLoyalty.Models.Alert.ThankYouModel();
            // With the mock service pointer, the service result is replaced by `otp_ok`, so the
            // success page is shown whatever the call returned.
            if (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock)
            {
                result = OtpResult.otp_ok;
            }
            if (result == OtpResult.error)
            {
                if (!Helper.Boot.ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare(), null, null, null);
                }
            }
            else if (result == OtpResult.otp_ko)
            {
                if (!Helper.Boot.ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorOtp(), null, null, null);

                }
            }
            else if (result == OtpResult.otp_ok)
            {

                // The close event tells the thank-you page where to continue. A pending merge also
                // switches the session operation to `MERGE`. Otherwise a user type equal to
                // "userProspectPuro", compared ignoring case, gets the prospect event. A null user
                // type falls through to the plain event.
                if (SessionManager.Instance.RegisterRequest.Content.HasToMerge)
                {
                    SessionManager.Instance.RegisterRequest.Content.tipoOperation = Models.Merge.TipoOperation.MERGE;
                    model.CloseTypeEvent = NewLoyalty.Models.Alert.CloseEventType.RETTIFICA_NUMERO_MERGE;
                }
                else if (SessionManager.Instance.loginResponse.userType != null && SessionManager.Instance.loginResponse.userType.ToUpper() == "userProspectPuro".ToUpper())
                {
                    model.CloseTypeEvent = NewLoyalty.Models.Alert.CloseEventType.RETTIFICA_NUMERO_PROSPECT;
                }
                else
                    model.CloseTypeEvent = NewLoyalty.Models.Alert.CloseEventType.RETTIFICA_NUMERO;


                model.IsSubUnderlineClicked = false;
                model.IsUnderlineClicked = false;
                model.SubUnderlineFooter = string.Empty;
                model.UnderlineFooter = string.Empty;
                model.FirstButton = "Continua";
                model.Title = "Il tuo Profilo Unico è stato completato.";
                model.SubTitle = "D'ora in poi potrai accedere all'app o all'area clienti di Evvanix energia utilizzando la tua e-mail o il numero di telefono appena inserito.";
                model.typeThankYouPage = Models.Alert.TypeThankYouPage.OK_PAGE;
                view.ThankYouPage(model);
            }
            return OtpResult.error;
        }

        /// <summary>
        /// `OtpVerify` runs without being awaited; the empty continuation only lets this method
        /// return at once, and the page reacts through the view calls inside `OtpVerify`.
        /// </summary>
        public void TapDone(string otp)
        {
            if (emailType == EmailType.registrazione)
            {
                ConstantAnalytics.RegistrazioneAction(ConstantAnalytics.Type.Otp_Action);
            }

            OtpVerify(otp).ContinueWith(arg => { });
        }

        /// <summary>
        /// Accepts any non-empty code of 6 to 8 characters inclusive. "12345" leaves the button
        /// off, "123456" turns it on, and "123456789" turns it off again. The characters themselves
        /// are not checked.
        /// </summary>
        public void CheckOTP(string otp)
        {
            view.EnableButton(!string.IsNullOrEmpty(otp) && otp.Length >= 6 && otp.Length <= 8);
        }

        /// <summary>
        /// In registration, the typed code is cleared before a new one is requested with the given
        /// token. The other flow ignores the token and calls username recovery for the session tax
        /// code.
        /// </summary>
        public void TapNonRicevCod(string token)
        {
            if (emailType == EmailType.registrazione)
            {
                ConstantAnalytics.RegistrazioneAction(ConstantAnalytics.Type.Otp_Action_send);
                view.ClearOtp();
                OtpRequest(token).ContinueWith(arg => { });
            }
            else
            {
                RecoveryUsername(SessionManager.Instance.RegisterRequest.Content.cf).ContinueWith(arg => { });
            }
        }

        /// <summary>
        /// A null response from the recovery service is treated as failure and shows the generic
        /// alert, unless another alert is already visible.
        /// </summary>
        async Task RecoveryUsername(string codFiscale)
        {
            var interactorApp = new InteractorRegistrazione();
            view.Loader(true);
            var risposta = await interactorApp.RecoveryUsername(codFiscale, true);
            view.Loader(false);
            if (risposta == null && !Helper.Boot.ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare(), null, null, null);
            }
        }

        async Task OtpRequest(string token)
        {
            view.Loader(true);
            var value = string.IsNullOrEmpty(SessionManager.Instance.RegisterRequest.Content.email) ?
                SessionManager.Instance.Username : SessionManager.Instance.RegisterRequest.Content.email;
            // The code is requested for the number saved in the session by
            // NumberPresenter.TapDone. A code that was not sent gets the service alert.
            var verificationId = await interactor.OtpRequest(SessionManager.Instance.RegisterRequest.Content.phoneNumber, token);
            view.Loader(false);
            if (string.IsNullOrEmpty(verificationId) && !Helper.Boot.ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare(), null, null, null);
            }
        }

        /// <summary>
        /// Matches by case-insensitive substring against the marker URL from `Informativa`; a null
        /// or non-matching URL does nothing.
        /// </summary>
        public void ShouldInteractWithUrl(string url)
        {
            if (url != null && url.ToLower().Contains(PAGE_NUMBER.ToLower()))
                view.GoToNumberPage();
        }

        /// <summary>
        /// Marker href embedded in the `Informativa` link. In this class it is only written into
        /// that link and compared in `ShouldInteractWithUrl`.
        /// </summary>
        string PAGE_NUMBER
        {
            get
            {
                return "http://www.PAGE_NUMBER.com";
            }
        }

        /// <summary>
        /// The footer with the resend prompt is enabled unconditionally on this page.
        /// </summary>
        public bool EnableFooter()
        {
            return true;
        }
    }
}
