/*
 * Builds alert descriptions for failed service calls and fixed app notices: a title, a message, up
 * to three button labels and a CodServiceError category. CheckCredenzialiErrate and
 * ManagementResponse turn a service Status into a model. They test status.code against "0" and
 * switch on status.result using the string constants declared at the top. The other factories
 * return fixed Italian texts or texts read from SessionManager's app configuration at call time.
 * Each call builds a new model, except ProfiloUnico, which hands out one shared instance, and
 * CheckCredenzialiErrate, which can return null.
 */
using System;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Configuration;
using NewLoyalty.Models.Rest.Responses;

namespace NewLoyalty.ServiceError.Model
{
    /// <summary>
    /// Every property is public and settable, so a caller can adjust a returned model before
    /// showing it; only the shared ProfiloUnico instance keeps such a change across calls.
    /// </summary>
    public class ErrorModel
    {
        public const string COD_ERROR_MENO_1 = "-1";
        public const string COD_ERROR_MENO_2 = "-2";
        public const string COD_ERROR_MENO_3 = "-3";
        public const string COD_ERROR_MENO_4 = "-4";
        public const string COD_ERROR_MENO_5 = "-5";
        public const string COD_ERROR_MENO_6 = "-6";

        /// <summary>
        /// Result codes compared with status.result; CHK02, GEN03, GEN04, GEN10, GENPDF, AUT01 and
        /// AUT21 drive the switches below.
        /// </summary>
        public const string CHK01="CHK01";
        public const string CHK02="CHK02";
        public const string GEN03="GEN03";
        public const string GEN04="GEN04";
        public const string GEN10="GEN10";//sessione scaduta
        public const string GEN11="GEN11";
        public const string GEN01="GEN01";
        public const string GENPDF = "GENPDF";//impossibile recuperare la bolletta in pdf
        public const string AUT01="AUT01";//login non valido
        public const string AUT05="AUT05";
        public const string AUT21="AUT21";

        /// <summary>
        /// ERRORE_NESSUN_C_A_ERRATO and CODE_DISSERVICE_SAP hold the same "005", so a string
        /// compared with either gives the same answer, and both cannot label separate cases of one
        /// switch.
        /// </summary>
        public const string ERRORE_NESSUN_RISULTATO = "000 - 003";
        public const string ERRORE_NESSUN_C_A = "004";
        public const string ERRORE_NESSUN_C_A_ERRATO = "005";
        public const string CODE_DISSERVICE_SAP = "005";

        /// <summary>
        /// Looks the code up in the configured DisserviceArchivioBollette dictionary; when the code
        /// is absent, TryGetValue sets item to its default, so the method returns null instead of
        /// throwing.
        /// </summary>
        public static GenericKeyValueCodeModel DISSERVICE_SAP_ARCHIVIO_BOLLETTE(string code)
        {
            GenericKeyValueCodeModel item = null;
            SessionManager.Instance.AppConfig.app.DisserviceArchivioBollette.TryGetValue(code, out item);
            return item;
        }

        /// <summary>
        /// isFibra picks the wording for the energy supply bundled with the fibre offer; otherwise
        /// it picks the plain no-bills-yet text.
        /// </summary>
        public static string DESC_NESSUN_RISULTATO_BOLLETTE(bool isFibra)
        {
            return isFibra ? "Al momento non è possibile visualizzare le bollette relative alla fornitura di energia abbinata all’offerta Fibra." : "Gentile cliente al momento non risultano ancora bollette emesse sulla fornitura.";
        }

        public static string MSG_ARCHIVIO_BOLLETTA_SENZA_CONTRACT_ACCOUNT(bool isFibra)
        {
            return isFibra ? "Siamo spiacenti ma non è stato possibile recuperare le bollette emesse sulla fornitura abbinata all’offerta Fibra. Naviga la sezione Supporto per ricevere assistenza." : "Siamo spiacenti ma non è stato possibile recuperare le bollette emesse sulla fornitura. Naviga la sezione Supporto per ricevere assistenza.";
        }

        /// <summary>
        /// Returns exactly the same two texts as MSG_ARCHIVIO_BOLLETTA_SENZA_CONTRACT_ACCOUNT, so
        /// both cases look identical to the user; wording changes meant for only one case must be
        /// made here separately.
        /// </summary>
        public static string MSG_ARCHIVIO_BOLLETTA_CONTRACT_ACCOUNT_ERRATO(bool isFibra)
        {
            return isFibra ? "Siamo spiacenti ma non è stato possibile recuperare le bollette emesse sulla fornitura abbinata all’offerta Fibra. Naviga la sezione Supporto per ricevere assistenza." : "Siamo spiacenti ma non è stato possibile recuperare le bollette emesse sulla fornitura. Naviga la sezione Supporto per ricevere assistenza.";
        }

        public string title { get; set; }

        public string descr { get; set; }

        /// <summary>
        /// The factories pass an empty string where no label is wanted, while the two-argument
        /// constructor leaves these null.
        /// </summary>
        public string nameButtonOk { get; set; }

        public string nameButtonKO { get; set; }

        public string nameButtonNeutral { get; set; }

        /// <summary>
        /// The category callers can branch on; the factories choose it to mark session expiry,
        /// store redirect, PDF, network, logout and similar cases, with ERROR_GENERIC as the
        /// fallback.
        /// </summary>
        public CodServiceError cod { get; set; }

        /// <summary>
        /// Within this class, only CheckCredenzialiErrate sets this, and only for AUT21; every
        /// other path leaves it false.
        /// </summary>
        public bool isErrorBusiness { get; set; }

        /// <summary>
        /// Every parameter has a default, so new ErrorModel() gives the generic
        /// "Attenzione"/"Errore Generico!" alert with empty labels and ERROR_GENERIC.
        /// </summary>
        public ErrorModel(string title = "Attenzione",
                          string descr = "Errore Generico!",
                          string nameButtonOk = "",
                          string nameButtonKo = "",
                          string nameButtonNeutral = "",
                          CodServiceError cod = CodServiceError.ERROR_GENERIC)
        {
            this.title = title;
            this.descr = descr;
            this.nameButtonOk = nameButtonOk;
            this.nameButtonKO = nameButtonKo;
            this.nameButtonNeutral = nameButtonNeutral;
            this.cod = cod;
        }

        /// <summary>
        /// With exactly two string arguments, C# picks this overload over the defaulted one because
        /// it leaves no optional parameter omitted; the labels then stay null and cod keeps the
        /// enum's default value, which need not be ERROR_GENERIC.
        /// </summary>
        public ErrorModel(string title, string descrizione)
        {
            this.title = title;
            this.descr = descrizione;
        }

        /// <summary>
        /// Maps a login Status to an alert. A null status or code "0" gives the generic model with
        /// ERROR_GENERIC. A failing AUT01 or AUT21 gives ERROR_STATUS with the server's
        /// description. Any other failing result returns null, so callers must handle null.
        /// </summary>
        public static ErrorModel CheckCredenzialiErrate(string nameService, Status status, bool isTimeout = false)
        {
            string title = "Attenzione";
            string descrizione = "Errore Generico!";

            string nameButtonOk = "ok";
            string nameButtonKo = "";
            string nameButtonNeutral = "";
            // The null-conditional read keeps a null status from throwing here; that case is
            // handled by the check below.
            string error = status?.result;

            CodServiceError cod = CodServiceError.ERROR_GENERIC;

            bool isErrorBusiness = false;

            // The nested ifs let the switch run only for a non-null status whose code is not "0".
            if (status != null)
                if (status.code != "0")
                {
                    switch (error)
                    {
                        case AUT01:
                            //Alert Credenziali errate 1°/2°/3° Tentativo errato
                            cod = CodServiceError.ERROR_STATUS;
                            descrizione = status.description;

                            // Each branch, including the default, reports its own error type to
                            // analytics before leaving the switch.
                            Helper.ConstantAnalytics.ErrorLoginScreen(Helper.ConstantAnalytics.TypeTipologiaErrore.CREDENZIALI_ERRATE);
                            break;
                        case AUT21:
                            //Alert Errore utente Business
                            cod = CodServiceError.ERROR_STATUS;
                            descrizione = status.description;
                            // Lets callers tell a business-account rejection apart from wrong
                            // credentials, since both carry ERROR_STATUS.
                            isErrorBusiness = true;

                            Helper.ConstantAnalytics.ErrorLoginScreen(Helper.ConstantAnalytics.TypeTipologiaErrore.BUSINESS);
                            break;
                        default:
                            Helper.ConstantAnalytics.ErrorLoginScreen(Helper.ConstantAnalytics.TypeTipologiaErrore.GENERICO);
                            // An unrecognised failing result yields no model at all, whereas
                            // ManagementResponse falls back to an ERROR_STATUS alert.
                            return null;
                    }
                }

            // The object initializer sets isErrorBusiness after construction because no
            // constructor takes it.
            return new ErrorModel(title, descrizione, nameButtonOk, nameButtonKo, nameButtonNeutral, cod) { isErrorBusiness = isErrorBusiness };
        }

        /// <summary>
        /// Maps any service Status to an alert and never returns null. For example, code "1" with
        /// result "GEN10" gives ERROR_SESSION_EXPIRED carrying the server's description. A null
        /// status or code "0" gives the generic model.
        /// </summary>
        public static ErrorModel ManagementResponse(string nameService, Status status, bool isTimeout = false)
        {
            string title = "Attenzione";
            string descrizione = "Errore Generico!";

            string nameButtonOk = "ok";
            string nameButtonKo = "";
            string nameButtonNeutral = "";
            string error = status?.result;

            CodServiceError cod = CodServiceError.ERROR_GENERIC;

            // Timeout is checked first, so any status passed together with isTimeout = true is
            // ignored entirely.
            if (isTimeout)
            {
                Logging.Piattaforma.GWLogInteractor.TragetLogging("Servizio " + nameService + " in timeout", false);
                descrizione = "Servizio temporaneamente non disponibile, si prega di riprovare piu' tardi";
            }
            else if (status != null)
                if (status.code != "0")
                {
                    // Logging happens before the switch, so every failing status is logged with
                    // its code and result whatever branch follows.
                    Logging.Piattaforma.GWLogInteractor.TragetLogging("Servizio " + nameService + " - statusCode: " + status.code + "; -statusResult: " + status.result, false);

                    switch (error)
                    {
                        // Sends CHK02 to the store-redirect category, keeping the server's own
                        // description.
                        case CHK02:
                            cod = CodServiceError.ERROR_REDIRECT_TO_STORE;
                            descrizione = status.description;
                            break;
                        // These three result codes share the session-expired category.
                        case GEN10:
                        case GEN03:
                        case GEN04:
                            cod = CodServiceError.ERROR_SESSION_EXPIRED;
                            descrizione = status.description;
                            break;
                        // PDF failures replace the server description with a fixed text.
                        case GENPDF:
                            cod = CodServiceError.PDF_DOWNLOAD;
                            descrizione = "Fattura non disponibile";
                            break;
                        case AUT01:
                            //Alert Credenziali errate 1°/2°/3° Tentativo errato
                            cod = CodServiceError.ERROR_STATUS;
                            descrizione = status.description;

                            Helper.ConstantAnalytics.ErrorLoginScreen(Helper.ConstantAnalytics.TypeTipologiaErrore.CREDENZIALI_ERRATE);
                            break;
                        // Unknown results still get ERROR_STATUS, with GetDescription replacing a
                        // missing or placeholder description.
                        default:
                            cod = CodServiceError.ERROR_STATUS;
                            descrizione = GetDescription(status.description);
                            break;
                    }
                }

            return new ErrorModel(title, descrizione, nameButtonOk, nameButtonKo, nameButtonNeutral, cod);
        }

        /// <summary>
        /// Returns the description unchanged unless it is null or matches "FAILED" ignoring case;
        /// for example "failed" becomes "Errore Generico!". An empty string passes through as it
        /// is, and the fallback comes from ErrorGeneric so both stay in step.
        /// </summary>
        static string GetDescription(string description)
        {
            if (description != null && description.ToUpper().Equals("FAILED"))
            {
                return ErrorGeneric().descr;
            }
            else if (description == null)
            {
                return ErrorGeneric().descr;
            }
            return description;
        }

        /*
         * Errori custom con message predefiniti
         */
        public static ErrorModel ErroreServizioFascia2g()
        {
            return new ErrorModel("Attenzione",
                                  "Impossibile al momento recuperare i dati. Si prega di riprovare più tardi.",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        /// <summary>
        /// Tagged INFO rather than ERROR_GENERIC, so callers branching on cod can treat a pending
        /// operation as a notice.
        /// </summary>
        public static ErrorModel ErrorePreAttivazione()
        {
            return new ErrorModel("Attenzione",
                                  "Siamo spiacenti, ma non è possibile avviare la richiesta poiché risulta un'altra operazione in corso. Non appena conclusa sarà possibile effettuare una nuova richiesta.",
                                  "ok", "", "", CodServiceError.INFO);
        }

        /// <summary>
        /// The LOGOUT category marks a success message, even though the title matches the error
        /// alerts.
        /// </summary>
        public static ErrorModel Logout()
        {
            return new ErrorModel("Attenzione",
                                  "Logout effettuato con successo",
                                  "ok", "", "", CodServiceError.LOGOUT);
        }

        /// <summary>
        /// PASSWORD_AGGIORNATA tells callers the user must re-enter credentials before biometric
        /// login works again.
        /// </summary>
        public static ErrorModel PasswordAggiornata()
        {
            return new ErrorModel("Credenziali aggiornate",
                                  "Gentile cliente ti ricordiamo che hai da poco modificato le tue credenziali di accesso. Reinserisci manualmente username e password e subito dopo l’accesso verrà riattivato il riconoscimento biometrico.",
                                  "ok", "", "", CodServiceError.PASSWORD_AGGIORNATA);
        }

        public static ErrorModel TentativiErratiLogin()
        {
            return new ErrorModel("Troppi tentativi",
                                  "L'autenticazione con riconoscimento biometrico è disabilitata per i troppi tentativi errati. Puoi abilitarla in seguito nelle impostazioni del tuo account.",
                                  "ok", "", "", CodServiceError.TROPPI_TENTATIVI);
        }

        /// <summary>
        /// Shares title and TROPPI_TENTATIVI with TentativiErratiLogin; only the advice differs
        /// (retry in a minute, not re-enable in settings), so cod alone cannot tell them apart.
        /// </summary>
        public static ErrorModel TentativiErratiAccount()
        {
            return new ErrorModel("Troppi tentativi",
                                  "L'autenticazione con riconoscimento biometrico è disabilitata per i troppi tentativi errati. Riprova tra un minuto.",
                                  "ok", "", "", CodServiceError.TROPPI_TENTATIVI);
        }

        public static ErrorModel ErrorFileConfig()
        {
            return new ErrorModel("Attenzione",
                                  "Errore caricamento configurazioni. Se i problemi persistono disinstallare e reinstallare l'applicazione.",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        /// <summary>
        /// The reference generic alert; GetDescription reads its descr as the fallback text, so
        /// editing this message changes that fallback too.
        /// </summary>
        public static ErrorModel ErrorGeneric()
        {
            return new ErrorModel("Attenzione",
                                  "Errore Generico!",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        /// <summary>
        /// A yes/no question with "ok" and "Annulla" as the two labels, still tagged ERROR_GENERIC.
        /// </summary>
        public static ErrorModel ErrorRequestSaveImage()
        {
            return new ErrorModel("Avviso",
                                  "Vuoi salvare il tuo coupon nelle tue foto?",
                                  "ok", "Annulla", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorSaveImage()
        {
            return new ErrorModel("Avviso",
                                  "Coupon salvato nelle tue foto",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel AutorizzazzioneImg()
        {
            return new ErrorModel("Avviso",
                                  "Evvanix Energia vorrebbe accedere alle tue foto per rendere disponibili i tuoi coupon anche offline. Abilita i relativi permessi nelle impostazioni.",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorServiziNonDisponibile()
        {
            return new ErrorModel("Attenzione",
                                  "Servizio non disponibile!",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        /// <summary>
        /// Same message as ErrorServiziNonRaggiungibile; only that one's title mentions the
        /// network, and both carry ERROR_GENERIC, not the ERROR_NETWORK that ErrorNetwork uses.
        /// </summary>
        public static ErrorModel ErrorServiziNonDisponibileRiprovare()
        {
            return new ErrorModel("Attenzione",
                                  "Servizio temporaneamente non disponibile, si prega di riprovare piu' tardi.",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel AlertChiamataInCorso()
        {
            // "Si" and "No" fill the OK and KO labels for a confirm-or-cancel choice.
            return new ErrorModel("Chiusura Chiamata",
                                  "Sei sicuro di voler chiudere la chiamata con l'operatore?",
                                  "Si", "No", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorServiziNonRaggiungibile()
        {
            return new ErrorModel("Errore di rete",
                                  "Servizio temporaneamente non disponibile, si prega di riprovare piu' tardi.",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorNomeCognomeNonCoerentiConCF()
        {
            return new ErrorModel("Attenzione",
                                  "Le informazioni inserite non sono coerenti con il Codice Fiscale indicato.",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorContattareIlSupporto()
        {
            return new ErrorModel("Attenzione",
                                  "Purtroppo non siamo in grado di recuperare la tua Username. Puoi farlo contattando il supporto clienti al numero verde: 800.000.000. Grazie. ",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorOtp()
        {
            return new ErrorModel("Attenzione",
                                  "Il codice di verifica inserito non è valido. Generane uno nuovo, nella schermata precedente.",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorNetwork()
        {
            return new ErrorModel("Attenzione",
                                  "Controllare la connessione di rete!",
                                  "ok", "", "", CodServiceError.ERROR_NETWORK);
        }

        public static ErrorModel ErrorProv()
        {
            return new ErrorModel("Attenzione",
                                  "Imposta prima la provincia",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorCampi()
        {
            return new ErrorModel("Attenzione",
                                  "Imposta prima tutti i campi",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorUserGiaPresente()
        {
            return new ErrorModel("Attenzione",
                                  "Indirizzo email già utilizzato.",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        /// <summary>
        /// Built once when the class is initialised; because isVisibleSupportButton is false,
        /// CustomError reads no configuration here, and "Accedi ora" replaces the default "Chiudi"
        /// label.
        /// </summary>
        private static ErrorModel profiloUnico = CustomError("Profilo Unico Attivato", "I tuoi account sono stati correttamente unificati. Ora puoi utilizzare lo username e la password da te indicate per accedere.", "Accedi ora");

        /// <summary>
        /// Returns the same shared instance on every call, so a property changed by one caller is
        /// seen by every later caller.
        /// </summary>
        public static ErrorModel ProfiloUnico()
        {
            return profiloUnico;
        }

        /// <summary>
        /// Customs the error.
        /// </summary>
        /// <returns>The error.</returns>
        public static ErrorModel CustomError(string titolo, string desc, string nameButton = "Chiudi", bool isVisibleSupportButton = false)
        {
            // The neutral label comes from the configured CtaSupportAlert only when the support
            // button is requested; otherwise it is empty and no configuration is read.
            string nameButtonNeutral = (isVisibleSupportButton) ? SessionManager.Instance.AppConfig.app.CtaSupportAlert : "";

            // The KO label is always empty for custom errors.
            return new ErrorModel(titolo, desc, nameButton, "", nameButtonNeutral, CodServiceError.ERROR_GENERIC);
        }
        public static ErrorModel ServizioLento()
        {
            // Here the OK label leaves the page and the KO label keeps waiting for the slow load.
            return new ErrorModel("Avviso",
                                  "La pagina desiderata ci sta impiegando molto nel caricamento",
                                  "Esci dalla Pagina", "Rimani in attesa", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorAlias()
        {
            return new ErrorModel("Attenzione",
								  "Impossibile salvare le modifiche",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

		public static ErrorModel CodiceCopiato()
		{
			// Empty title and labels, tagged INFO, for a short copy confirmation.
			return new ErrorModel("",
			                      "Codice copiato con successo",
			                      "", "", "", CodServiceError.INFO);
		}

        public static ErrorModel ErrorImpostaFascia()
        {
            return new ErrorModel("Attenzione",
                                  "Imposta prima la fascia.",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorImpostaFasciaUguale()
        {
            // Pairs with ErrorImpostaFascia: that one reports no band chosen, this one a band
            // already set.
            return new ErrorModel("Attenzione",
                                  "La fascia selezionata è già impostata.",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel CloseAppAndroid()
        {
            // CLOSE_APP_ANDROID lets the caller recognise this exit prompt; "ok" confirms and
            // "annulla" cancels.
            return new ErrorModel("Attenzione",
                                  "Sei sicuro di voler uscire dall'app?",
								  "ok", "annulla", "", CodServiceError.CLOSE_APP_ANDROID);
        }

        public static ErrorModel PDFError()
        {
            // PDFError and PDFRegulationError share PDF_DOWNLOAD with ManagementResponse's GENPDF
            // branch, so cod alone cannot tell a missing viewer from an unavailable invoice.
            return new ErrorModel("Attenzione",
			                      "Non hai alcuna applicazione per visualizzare il pdf della bolletta.",
								  "ok", "annulla", "", CodServiceError.PDF_DOWNLOAD);
        }

		public static ErrorModel PDFRegulationError()
		{
			return new ErrorModel("Attenzione",
								  "Non hai alcuna applicazione per visualizzare il regolamento della bolletta.",
								  "ok", "annulla", "", CodServiceError.PDF_DOWNLOAD);
		}

        public static ErrorModel ErrorBollette()
        {
            // Carries ERROR_NETWORK, the same category as ErrorNetwork and ErrorMGM, so handlers
            // keyed on cod treat these alike.
            return new ErrorModel("Attenzione",
                                  "Non ci sono bollette da visualizzare!",
                                  "ok", "", "", CodServiceError.ERROR_NETWORK);
        }

        public static ErrorModel ErrorMGM()
        {
            return new ErrorModel("Attenzione",
                                  "Siamo spiacenti, al momento non è possibile procedere con la sua richiesta.",
                                  "ok", "", "", CodServiceError.ERROR_NETWORK);
        }

        public static ErrorModel ErrorLocationPermission()
        {
            return new ErrorModel("Attenzione",
                                  "Impossibile recuperare la posizione del dispositivo. Assicurati di aver autorizzato l'accesso alla localizzazione e che il GPS sia attivo.",
                                  "ok", "", "", CodServiceError.ERROR_LOCATION_PERMISSION);
        }

        public static ErrorModel ErrorNotification()
        {
            return new ErrorModel("Attenzione",
                                  "Per essere sempre aggiornato sullo stato delle tue forniture e sulle offerte è necessario abilitare le notifiche dalle impostazioni dell'app!",
                                  "ok", "", "", CodServiceError.ERROR_NOTIFICATION);
        }

        public static ErrorModel ErrorValutaApp()
        {
            // The only factory in this class filling all three labels: OK rates now, KO declines,
            // neutral postpones.
            return new ErrorModel("Vota sullo store",
                                  "Vorresti valutare la nostra app Evvanix Energia? ",
                                  "Valuta Ora", "No, Grazie", "Non Ora", CodServiceError.VALUTA_APP);
        }

        public static ErrorModel ErrorHpLoyNonDisponibile()
        {
            return new ErrorModel("Attenzione",
                                  "Servizio non disponibile!",
                                  "ok", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorEmailAlreadyExist()
        {
            // The message is read from recoveryAccessData in the app configuration on each call,
            // as in the recovery factories below, so it follows whatever configuration is loaded
            // at that moment.
            return new ErrorModel("Attenzione",
                                  SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameEmailExist,
                                  "Chiudi", "", "", CodServiceError.ERROR_GENERIC);
        }

        /// <returns>The recovery username not mandatory MW.</returns>
		/// <param name="title">Title.</param>
		/// <param name="description">Description.</param>
		public static ErrorModel ErrorRecoveryUsernameNotMandatory(string title, string description)
        {
            // Title and description come straight from the caller, paired with the fixed "Chiudi"
            // label.
            return new ErrorModel(title,
                                  description,
                                  "Chiudi", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorPhoneNumberAlreadyExistRecoveryUsername()
        {
            return new ErrorModel("Attenzione",
                                  SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernamePhoneNumberExist,
                                  "Chiudi", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorPersonalIdAlreadyExistCompleteProfile()
        {
            // Reads its text from the completeProfile section of the app configuration at call
            // time.
            return new ErrorModel("Attenzione",
                                  SessionManager.Instance.AppConfig.app.completeProfile.personalIdAlreadyExistCompleteProfile,
                                  "Chiudi", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorUsernameNotExistsRecoveryUsername()
        {
            return new ErrorModel("Attenzione",
                                  SessionManager.Instance.AppConfig.app.recoveryAccessData.errorUsernameNotExists,
                                  "Chiudi", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorUsernamePhoneNumberNotExistsRecoveryUsername()
        {
            return new ErrorModel("Attenzione", SessionManager.Instance.AppConfig.app.recoveryAccessData.errorUsernamePhoneNumberNotExists,
                                  "Chiudi", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorCFNotRecovered()
        {
            return new ErrorModel("Attenzione", SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameCFNotRecoveredError,
                                  "Chiudi", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorInvalidNameSurnameCompleteProfile()
        {
            return new ErrorModel("Attenzione", SessionManager.Instance.AppConfig.app.completeProfile.invalidNameAndSurnameCompleteProfile,
                                              "Chiudi", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorCheckAppConfigIntegrity()
        {
            return new ErrorModel("Attenzione", "Si è verificato un errore generico. Si prega di riprovare più tardi, grazie.",
                                  "Chiudi", "", "", CodServiceError.ERROR_GENERIC);
        }

        public static ErrorModel ErrorStrongAuth(string message)
        {
            // A null or empty message falls back to the fixed retry text; any other message is
            // shown as given.
            return new ErrorModel("Attenzione",
                                  String.IsNullOrEmpty(message) ? "Servizio temporaneamente non disponibile, si prega di riprovare piu' tardi" : message,
                                  "Chiudi", "", "", CodServiceError.ERROR_GENERIC);
        }

        /// <summary>
        /// Recupero AppConfig e errori legati ai consumi 2G. 
        /// </summary>
        /// <returns>Modello errore.</returns>
        public static ErrorModel Error2GConsumption()
        {
            // All three texts, including the button label, come from the consumi2G configuration
            // section at call time.
            return new ErrorModel(SessionManager.Instance.AppConfig.app.consumi2G.consumi2GAlertTitle,
                                  SessionManager.Instance.AppConfig.app.consumi2G.consumi2GAlertDescription,
                                  SessionManager.Instance.AppConfig.app.consumi2G.consumi2GAlertCTA,
                                  "", "", CodServiceError.ERROR_GENERIC);
        }
    }
}
