/*
 * Routes the user after login or migration. From the session token, the migration token and the
 * legacy states returned by LoginInteractor, it decides whether to show an error, go home, open
 * the merge page, collect missing consents or data, or start profile completion. Choices are
 * recorded in SessionManager.Instance.RegisterRequest.Content for the screens that follow, and
 * push registration is requested again before navigation. ManagerLecacy dispatches to LegacyUser
 * or GoToHome, and error alerts pass through ShowError.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

using NewLoyalty;
using NewLoyalty.Models;
using NewLoyalty.ServiceError.Model;

namespace NewLoyalty.Login.Presenter
{
    public class ManagerUniqueId
    {
        LoginInteractor interactor;

        IMergeView view;
        ViewType viewType;
        /// <summary>
        /// Created once per instance and reused for every error this class shows.
        /// </summary>
        ErrorModel errorModel = ErrorModel.ErrorServiziNonDisponibile();

        public ManagerUniqueId(LoginInteractor interactor, IMergeView view, ViewType viewType)
        {

            this.interactor = interactor;
            this.view = view;
            this.viewType = viewType;
        }

        public void SetType(ViewType viewType)
        {
            this.viewType = viewType;
        }


        public void ShowError(ErrorModel error)
        {

            // Skips the alert while another is visible, so a second failure does not stack a new
            // alert.
            if (!Helper.Boot.ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(error, null, null);
            }
        }

		public async Task ManagerLecacy(string migrationToken, string token)
		{
			// At least one of the two tokens is needed; the session token, when present, takes
			// precedence over the migration token.
			if(string.IsNullOrEmpty(token) && string.IsNullOrEmpty(migrationToken))
			{
				ShowError(errorModel);
				return;
			}

			if (string.IsNullOrEmpty(token))
			{
				view.Loader(true);
				var result = await interactor.GetConsensi();
				view.Loader(false);		
				// On Error the method returns without showing an alert here.
				if (result == StatiLegacy.Error)
				{
					return;
				}

				// Marks the pending registration as a migration before LegacyUser builds the
				// missing-data list.
				Managers.SessionManager.Instance.RegisterRequest.Content.tipoOperation = Models.Merge.TipoOperation.MIGRAZIONE;
				PushNotification.Services.PushInteractor.Instance.RegPushNotification(Managers.SessionManager.Instance.PushRegistrationToken);
				await LegacyUser(migrationToken);
			}
			else
			{
				view.Loader(true);
				StatiLegacy action = await interactor.UsersAndConsents();
				// The state is stored before branching, so the check on typeMigration below is the
				// same as testing action.
				Managers.SessionManager.Instance.RegisterRequest.Content.typeMigration = action;
				view.Loader(false);

				if (action == StatiLegacy.Error)
				{
					ShowError(errorModel);
				}
				else if (action == StatiLegacy.NoResponseFromAccountManager)
				{
					// Without a usable account-manager answer, a session token alone is enough to
					// go home.
					if (!string.IsNullOrEmpty(Managers.SessionManager.Instance.Token))
					{
						GoToHome();
					}
					else
					{
						ShowError(errorModel);
					}
				}
				else if (action == StatiLegacy.UsersToMigrate || action == StatiLegacy.NotUsersToMigrate)
				{
					// Controllo tipo iniziale
					if (Managers.SessionManager.Instance.RegisterRequest.Content.typeMigration == StatiLegacy.UsersToMigrate)
					{
						PushNotification.Services.PushInteractor.Instance.RegPushNotification(Managers.SessionManager.Instance.PushRegistrationToken);
						Managers.SessionManager.Instance.RegisterRequest.Content.ActionToPerform = StatiLegacy.UsersToMigrate;
					}

					// Controllo consensi da inserire
					if (Managers.SessionManager.Instance.RegisterRequest.Content.listConsentsLegacy != null && Managers.SessionManager.Instance.RegisterRequest.Content.listConsentsLegacy.Count > 0)
					{
						// Pending legacy consents take priority over merge and home: the
						// missing-data screen opens first.
						PushNotification.Services.PushInteractor.Instance.RegPushNotification(Managers.SessionManager.Instance.PushRegistrationToken);
						view.GoToDatiMancanti(StatiLegacy.Consents);
					}
					else if (Managers.SessionManager.Instance.RegisterRequest.Content.typeMigration == StatiLegacy.UsersToMigrate)
					{
						PushNotification.Services.PushInteractor.Instance.RegPushNotification(Managers.SessionManager.Instance.PushRegistrationToken);
						// Switches the operation to MERGE before the merge page opens, so the
						// screens that follow read it from the session.
						Managers.SessionManager.Instance.RegisterRequest.Content.tipoOperation = Models.Merge.TipoOperation.MERGE;
						view.GoToMerge(Helper.UrlKeys.GetUrlMerge);
					}
					else
					{
						GoToHome();
					}
				}
				else
				{
					// Every remaining state is recorded as ActionToPerform. Consents again come
					// first, then the Case3 to Case8 states start profile completion, and any
					// other state leaves the view where it is.
					PushNotification.Services.PushInteractor.Instance.RegPushNotification(Managers.SessionManager.Instance.PushRegistrationToken);
					Managers.SessionManager.Instance.RegisterRequest.Content.ActionToPerform = action;

					if (Managers.SessionManager.Instance.RegisterRequest.Content.listConsentsLegacy != null && Managers.SessionManager.Instance.RegisterRequest.Content.listConsentsLegacy.Count > 0)
					{
						view.GoToDatiMancanti(StatiLegacy.Consents);
					}
					else if (action == StatiLegacy.Case3_UsernamePhoneNumberNotFound || action == StatiLegacy.Case4_UsernamePhoneNumberNotFound ||
						action == StatiLegacy.Case5_UsernameEmailNotFound || action == StatiLegacy.Case6_UsernameEmailAndPersonalIdNotFound ||
						action == StatiLegacy.Case7_UsernamePhoneNumberAndPersonalIdNotFound || action == StatiLegacy.Case8_UsernamePersonalIdNotFound)
					{
						view.GoToStartFlowCompleteProfile(action);
					}
				}

			}
		}

        async Task GoToHomeAsync()
        {
            
            // Without a login response, the super-user and prospect checks are skipped and the
            // user goes straight to HOME.
            if(Managers.SessionManager.Instance.loginResponse != null)
            {
                view.Loader(true);
                var interactor = new SuperUser.InteractorSuperUser();
                var isSuperUser = await interactor.IsSuperUser(Managers.SessionManager.Instance.loginResponse.userUPN);
                // The result is kept in the static Helper.Constants.SuperUser for later screens.
                Helper.Constants.SuperUser = isSuperUser;
                PushNotification.Services.PushInteractor.Instance.RegPushNotification(Managers.SessionManager.Instance.PushRegistrationToken);
                view.Loader(false);

                if (isSuperUser)
                {
                    view.GoToSuperUser();
                    return;
                }

                // userType is compared case-insensitively through ToUpper, so e.g.
                // "USERPROSPECTPURO" matches; a null userType falls through to HOME.
                var isProspectPuro = Managers.SessionManager.Instance.loginResponse.userType != null &&
                                     Managers.SessionManager.Instance.loginResponse.userType.ToUpper() == "userProspectPuro".ToUpper();
                
                var isNonCensito = Managers.SessionManager.Instance.loginResponse.userType != null &&
                                     Managers.SessionManager.Instance.loginResponse.userType.ToUpper() == "UserProspectPuroNonCensito".ToUpper();

                if (isProspectPuro || isNonCensito)
                {
                    view.GoToHome(TypeGoToLogin.PROSPECT_PURO);
                    return;
                }
            }

			view.GoToHome(TypeGoToLogin.HOME);
        }

        void GoToHome()
        {
            // Fire-and-forget wrapper: the continuation logs only the task status, so an exception
            // in GoToHomeAsync is visible only as Faulted in the debug output.
            this.GoToHomeAsync().ContinueWith(arg =>
            {
                Debug.WriteLine($"UI - GoToHomeAsync-> {arg.Status}");

            });
        }

        public async Task<List<StatiLegacy>> LegacyUser(string migrationToken)
        {
            if (string.IsNullOrEmpty(migrationToken))
            {
                ShowError(errorModel);
                return null;
            }

            view.Loader(true);
            var listStatiLegacy = await interactor.LegacyUser(migrationToken);
            view.Loader(false);


            if (listStatiLegacy != null && listStatiLegacy.Count > 0)
            {
                // FirstOrDefault returns default(StatiLegacy) when nothing matches, so the checks
                // below compare against that default to tell whether Error or None appeared.
                var firstError = listStatiLegacy.Where(item => item == StatiLegacy.Error).FirstOrDefault();
                var firstNone = listStatiLegacy.Where(item => item == StatiLegacy.None).FirstOrDefault();

                // Set whenever the list is non-empty, before its contents are checked.
                Managers.SessionManager.Instance.RegisterRequest.Content.tipoRegitrazione = Registration.TipoRegitrazione.CompletaDatiMancanti;

                if (firstError == default(StatiLegacy) && firstNone == default(StatiLegacy))
                {
                    // The whole list and its first state are stored. E.g. a list of
                    // Case5_UsernameEmailNotFound then Case8_UsernamePersonalIdNotFound makes
                    // Case5_UsernameEmailNotFound the start step, after which the missing-data
                    // prompt is shown.
                    Managers.SessionManager.Instance.RegisterRequest.Content.list = listStatiLegacy;
                    Managers.SessionManager.Instance.RegisterRequest.Content.start = listStatiLegacy[0];
                    AlertAvvisoDatiMancanti();
                    return null;
                }
                else if (firstNone == StatiLegacy.None)
                {
                    AlertAvvisoDatiMancanti();
                    return null;
                }
            }

            // Reached for a null or empty list and for lists the checks above do not accept; only
            // this path returns the list, while the prompt paths return null.
            ShowError(errorModel);

            return listStatiLegacy;
        }


        private void AlertAvvisoDatiMancanti()
        {
            Models.Alert.ConfermaModel model = new Models.Alert.ConfermaModel();
            // Title and SubTitle contain HTML tags, so the view must render markup.
            model.Title = "<b>Crea il tuo Profilo Unico su Evvanix Energia<b>";
            model.SubTitle = "Da oggi hai un'unica chiave per accedere al mondo Evvanix.<br> Ottieni le tue credenziali, saranno l'unica chiave per accedere a tutti i servizi abilitati del mondo Evvanix tramite il tuo nuovo Profilo Unico.";
            model.FirstButton = "Inizia";
            model.ShowCancelButton = false;
            model.UniqueId = true;
            view.AlertAvvisoDatiMancanti(model);
        }
    }
}
