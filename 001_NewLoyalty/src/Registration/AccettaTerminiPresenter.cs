/*
 * Drives the legal-terms acceptance step of registration: it builds a list of consent items,
 * copies each toggle into the shared registration request held by SessionManager, and enables
 * Continue only when every required consent is ticked. OnViewReady picks where the list comes from
 * by registration type. In the two completion flows it uses consents already stored in the
 * session; otherwise it fetches them through the interactor. OnClick writes each choice into
 * listConsent and listConsentsLegacy and re-evaluates the button through SearchFlag.
 * OnContinuaClick then routes by registration type and migration state, saving consents through
 * the interactor before navigating where needed.
 */
using NewLoyalty.Helper;
using NewLoyalty.Login;
using NewLoyalty.Login.Model;
using NewLoyalty.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NewLoyalty.Helper.Boot;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;

namespace NewLoyalty.Registration
{
    public class AccettaTerminiPresenter
    {
        private readonly IAccettaTerminiView view;
        /// <summary>
        /// Consent items currently on screen. It stays null until OnViewReady or GetListConsents
        /// fills it, and SearchFlag treats null or empty as "cannot continue".
        /// </summary>
        private List<CondizioniGenerali> list;
        private InteractorRegistrazione interactor;

        public string Title { get { return "Per continuare, leggi e accetta le clausole legali"; } }
        public string ButtonContinua { get { return "Continua"; } }

        public AccettaTerminiPresenter(IAccettaTerminiView view)
        {
            this.view = view;
            interactor = new InteractorRegistrazione();
        }

        public void OnViewReady()
        {
            // Runs first so the Continue button starts disabled while list is still null, before
            // any branch fills it.
            SearchFlag();
            
            // In the two completion flows the consents already sit in the session request, so no
            // network call is made. If their list is null, nothing is loaded and the button stays
            // disabled.
            if (SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione == TipoRegitrazione.CompletaConsensi)
            {
                if (SessionManager.Instance.RegisterRequest.Content.listConsentsLegacy != null)
                {
                    
                    list = new List<CondizioniGenerali>();
                
                    foreach (ConsentsLegacy item in SessionManager.Instance.RegisterRequest.Content.listConsentsLegacy)
                    {
                        list.Add(new CondizioniGenerali(item));
                    }
                    
                    SearchFlag();
                    view.LoadCondizioniGenerali(list);
                }
            }
            else if (SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione == TipoRegitrazione.CompletaDatiMancanti)
            {
                if (SessionManager.Instance.RegisterRequest.Content.listConsentsDatiMancati != null)
                {
                    list = new List<CondizioniGenerali>();
                    
                    foreach (Consent item in SessionManager.Instance.RegisterRequest.Content.listConsentsDatiMancati)
                    {
                        list.Add(new CondizioniGenerali(item));
                    }
                    
                    SearchFlag();
                    view.LoadCondizioniGenerali(list);
                }
            }
            else
            {
                // Every other registration type, including first registration, fetches consents
                // from the service.
                ConstantAnalytics.Registrazione(ConstantAnalytics.Type.TerminiECondizioni_TrackState);
                
                // Skips the fetch when items are already present. GetListConsents is started
                // without await, so OnViewReady returns before the list arrives.
                if (list == null || list?.Count==0)
                {
                    GetListConsents();
                }
            }
        }

        /// <summary>
        /// Fetches consents with the fixed parameter "19", rebuilds list from the response and
        /// refreshes the view. The returned list is the same instance stored in the field.
        /// </summary>
        public async Task<List<CondizioniGenerali>> GetListConsents()
        {
            view.Loader(true);
            
            
            // Replaced before the call, so a failed fetch leaves an empty list and a disabled
            // button rather than stale items.
            list = new List<CondizioniGenerali>();


            #region nuova chiamata Consensi Con param fisso
            
            // Makes sure listConsent exists, because ConsentsRequest records a toggle only when
            // this list is non-null.
            if (SessionManager.Instance.RegisterRequest.Content?.listConsent == null)
            {
                SessionManager.Instance.RegisterRequest.Content.listConsent = new List<NuovaRegistrationAccountRequest.ConsentsRequest>();
            }
            
            
            var response = await interactor.GetConsensi("19");
            view.Loader(false);
            // A null response, missing data or zero consents all count as failure. Each raises the
            // generic service alert unless another alert is already showing.
            if (response != null && response.data != null &&
                response.data.consents != null && response.data.consents.Any())
            {
                foreach (Consent item in response.data.consents)
                {
                    list.Add(new CondizioniGenerali(item));
                }
            }
            else
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibile());
                }
            }
            
            #endregion


            SearchFlag();
            view.LoadCondizioniGenerali(list);



            // An empty list ends the flow, and this alert's callback sends the user back. If the
            // failure alert above is still visible, this second alert is not shown, so no back
            // navigation is attached.
            if (list.Count == 0)
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibile(), (sender, e) =>
                    {
                        view.BackPage();
                    });
                }
            }
           
            return list;
        }

        /// <summary>
        /// Upserts the consent's state into listConsent: an entry with the same id is updated in
        /// place, otherwise a new one is appended. When listConsent is null only the on-screen flag
        /// changes. Language falls back to "it_IT" when the consent has none.
        /// </summary>
        private void ConsentsRequest(CondizioniGenerali condizioni, bool flag)
        {
            NuovaRegistrationAccountRequest.ConsentsRequest consents = null;
            if (SessionManager.Instance.RegisterRequest.Content?.listConsent != null)
            {
                // SearchConsent looks in listConsent first whenever it exists, so here any match
                // always comes from that list.
                var c = SearchConsent(condizioni.consent.id);
                consents = c == null ? new NuovaRegistrationAccountRequest.ConsentsRequest() : c;

                consents.given = flag;
                consents.required = condizioni.consent.required;
                consents.id = condizioni.consent.id;
                consents.group = condizioni.consent.group;
                consents.language = !string.IsNullOrEmpty(condizioni.consent.language) ? condizioni.consent.language : "it_IT";
                consents.channel = "EVVANIX_ENERGIA_APP";
                if (c == null)
                {
                    SessionManager.Instance.RegisterRequest.Content.listConsent.Add(consents);
                }

            }

            // Set in every case, because SearchFlag reads flagClient to decide the button state.
            condizioni.consent.flagClient = flag;
        }

        /// <summary>
        /// Applies the same upsert to listConsentsLegacy. The match comes from SearchConsent, which
        /// searches listConsent whenever that list exists. A new entry is appended only when
        /// nothing matched. A match that is not a ConsentsLegacy gets a freshly filled object that
        /// is not added to any list.
        /// </summary>
        private void ConsentsLegacy(CondizioniGenerali condizioni, bool flag)
        {
            ConsentsLegacy consents = new ConsentsLegacy();
            if (SessionManager.Instance.RegisterRequest.Content?.listConsentsLegacy != null)
            {
                var c = SearchConsent(condizioni.consent.id);
                if (c == null || (c != null && !(c is ConsentsLegacy)))
                {
                    consents = new ConsentsLegacy();
                }
                else if (c is ConsentsLegacy)
                {
                    consents = c as ConsentsLegacy;
                }

                consents.given = flag;
                consents.required = condizioni.consent.required;
                consents.id = condizioni.consent.id;
                consents.group = condizioni.consent.group;
                consents.language = !string.IsNullOrEmpty(condizioni.consent.language) ? condizioni.consent.language : "it_IT";
                consents.channel = "EVVANIX_ENERGIA_APP";
                if (c == null)
                {
                    SessionManager.Instance.RegisterRequest.Content.listConsentsLegacy.Add(consents);
                }

            }

            condizioni.consent.flagClient = flag;
        }

        /// <summary>
        /// Handles one checkbox toggle: both request lists are updated, then the button is
        /// re-evaluated. Any exception is logged and swallowed, so if an update throws, SearchFlag
        /// is skipped and the button keeps its previous state.
        /// </summary>
        public void OnClick(CondizioniGenerali condizioni, bool flag)
        {
            try
            {
                ConsentsRequest(condizioni, flag);
                
                ConsentsLegacy(condizioni, flag);
                
                SearchFlag();
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        /// <summary>
        /// Enables Continue only when list has at least one item and every required consent has
        /// flagClient true. Example: three items, two of them required and one of those unticked,
        /// give flagEnable true and a disabled button; ticking that one re-enables it. Optional
        /// items never block.
        /// </summary>
        private void SearchFlag()
        {
            bool flagEnable = false;
            if (list == null || (list != null && list.Count == 0))
            {
                flagEnable = true;
            }

            if (list != null)
            {
                foreach (CondizioniGenerali condizioniGenerali in list)
                {
                    if (condizioniGenerali.consent.required && condizioniGenerali.consent.flagClient == false)
                    {
                        flagEnable = true;
                        break;
                    }
                }
            }


            view.EnableButton(!flagEnable);
        }

        /// <summary>
        /// Finds a stored consent by id. When listConsent exists only that list is searched, even
        /// if nothing matches; the legacy list is searched only when listConsent is null. Returns
        /// null when neither list exists or no id matches.
        /// </summary>
        private NuovaRegistrationAccountRequest.ConsentsRequest SearchConsent(string id)
        {
            if (SessionManager.Instance.RegisterRequest.Content?.listConsent != null)
            {
                return SessionManager.Instance.RegisterRequest.Content.listConsent.
                    Where(content => content.id == id).FirstOrDefault();
            }
            
            if (SessionManager.Instance.RegisterRequest.Content?.listConsentsLegacy != null)
            {
                return SessionManager.Instance.RegisterRequest.Content.listConsentsLegacy.
                    Where(content => content.id == id).FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Routes the Continue tap. Missing-data completion goes to the next legacy step, and the
        /// consents and number-correction flows branch on typeMigration. First registration opens
        /// the email step. Any other combination does nothing.
        /// </summary>
        public void OnContinuaClick()
        {
            // The lifted comparison treats a null list as not equal to 0, so a missing list also
            // takes this branch.
            if (SessionManager.Instance.RegisterRequest.Content?.tipoRegitrazione == TipoRegitrazione.CompletaDatiMancanti &&
                SessionManager.Instance.RegisterRequest.Content?.list?.Count != 0)
            {
                PresenterRegistrazione.ManagerNavigation(view, StatiLegacy.Consents);
            }
            else if (SessionManager.Instance.RegisterRequest.Content?.tipoRegitrazione == TipoRegitrazione.CompletaConsensi ||
                     SessionManager.Instance.RegisterRequest.Content?.tipoRegitrazione == TipoRegitrazione.RettificaNumero)
            {
                if (SessionManager.Instance.RegisterRequest.Content?.typeMigration == StatiLegacy.NotUsersToMigrate)
                {
                    // Started without await; navigation happens inside UpdateConsents once the
                    // save completes.
                    UpdateConsents();
                }
                else  if (SessionManager.Instance.RegisterRequest.Content?.typeMigration == StatiLegacy.UsersToMigrate)
                {
                    
                    // Only a user whose pending action is also UsersToMigrate saves consents
                    // first. Anyone else goes straight to the merge page without saving.
                    if (SessionManager.Instance.RegisterRequest.Content.ActionToPerform == StatiLegacy.UsersToMigrate)
                    {
                        UpdateConsents();
                    } else {
                        view.GoToMerge(UrlKeys.GetUrlMerge);

                    }

                }
                else if (SessionManager.Instance.RegisterRequest.Content?.typeMigration == StatiLegacy.Case3_UsernamePhoneNumberNotFound ||
                         SessionManager.Instance.RegisterRequest.Content?.typeMigration == StatiLegacy.Case4_UsernamePhoneNumberNotFound ||
                         SessionManager.Instance.RegisterRequest.Content?.typeMigration == StatiLegacy.Case5_UsernameEmailNotFound ||
                         SessionManager.Instance.RegisterRequest.Content?.typeMigration == StatiLegacy.Case6_UsernameEmailAndPersonalIdNotFound ||
                         SessionManager.Instance.RegisterRequest.Content?.typeMigration == StatiLegacy.Case7_UsernamePhoneNumberAndPersonalIdNotFound ||
                         SessionManager.Instance.RegisterRequest.Content?.typeMigration == StatiLegacy.Case8_UsernamePersonalIdNotFound )
                {
                    // Started without await, so the complete-profile flow opens while the save may
                    // still be in progress.
                    UpdateConsentsCompleteProfile();
                    view.GoToStartCompleteProfileFLow(SessionManager.Instance.RegisterRequest.Content.typeMigration);
                }
            }
            else if (SessionManager.Instance.RegisterRequest.Content?.tipoRegitrazione == TipoRegitrazione.PrimaRegistrazione)
            {
                view.OpenRegistrazioneEmail();
            }
        }

        /// <summary>
        /// Saves consents for the current EvvanixID, then navigates. It goes home unless the
        /// migration type is UsersToMigrate. In that case, when ActionToPerform also matches, the
        /// operation is marked MERGE and the merge page opens; otherwise no navigation happens.
        /// </summary>
        private async Task UpdateConsents()
        {
            view.Loader(true);
            await interactor.UpdateConsents(SessionManager.Instance.EvvanixID);
            view.Loader(false);

            if (SessionManager.Instance.RegisterRequest.Content?.typeMigration != StatiLegacy.UsersToMigrate) {
                view.GoToHome(TypeGoToLogin.HOME);
            } else if (SessionManager.Instance.RegisterRequest.Content.ActionToPerform == StatiLegacy.UsersToMigrate) {
                SessionManager.Instance.RegisterRequest.Content.tipoOperation = NewLoyalty.Models.Merge.TipoOperation.MERGE;
                view.GoToMerge(UrlKeys.GetUrlMerge);
            }
        }
        
        /// <summary>
        /// Saves consents without navigating, because its caller opens the next screen itself.
        /// </summary>
        private async Task UpdateConsentsCompleteProfile()
        {
            view.Loader(true);
            await interactor.UpdateConsents(SessionManager.Instance.EvvanixID);
            view.Loader(false);
        }

    }
}
