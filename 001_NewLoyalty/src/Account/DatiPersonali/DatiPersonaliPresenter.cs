/*
 * Presents and edits the signed-in user's personal data. On view ready it builds a
 * DatiAnagraficiModel from the session's cached personal-data response, turning job and family
 * keys into descriptions from the app config. When nothing is cached it asks the background loader
 * for the data. Province and comune pickers are filled from AccountInteractor calls, and the
 * province last used for comuni is remembered so that a changed province clears the city. Saving
 * maps descriptions back to keys, posts them, refreshes the cached data and shows an outcome page;
 * entering edit mode registers a handler that turns home taps into an exit confirmation.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using NewLoyalty.Account.DatiPersonali.Model;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Rest;
using NewLoyalty.ServiceError.Service;
using NewLoyalty.Utils;
using NewLoyalty.Home.Presenter;
using NewLoyalty.Home.Model;
using NewLoyalty.Helper;
using NewLoyalty.Models.Alert;
using NewLoyalty.ServiceError.Model;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Proxy;
using NewLoyalty.Login.Model;

namespace NewLoyalty.Account.DatiPersonali
{
	public class DatiPersonaliPresenter
	{
		readonly IDatiPersonali iview;
		readonly AccountInteractor accountInteractor;
		/// <summary>
		/// Province last passed to GetListComune, which CheckProv compares against. It starts null,
		/// so the first CheckProv with any non-null province clears the city.
		/// </summary>
		string oldProv;
		/// <summary>
		/// Set true only in the constructor and set false once the first GetAnagrifica request has
		/// returned, whatever its outcome, so later calls on the same presenter return immediately.
		/// </summary>
		bool canCallGetAnagrafica;

		public DatiPersonaliPresenter (IDatiPersonali iview)
		{
			this.iview = iview;
			this.accountInteractor = new AccountInteractor ();
			canCallGetAnagrafica = true;
		}

		public void TapListProvince()
		{
			// Starts the load and returns without waiting; the empty continuation does nothing
			// with the outcome.
			GetListProvince ().ContinueWith ((arg) => {
			});
		}

		public void TapListComune(string prov)
		{
			// Comuni can't be loaded without a province. The error alert is shown only when no
			// alert is already visible, so repeated taps do not stack alerts.
			if (!String.IsNullOrEmpty (prov)) {
				GetListComune (prov).ContinueWith ((arg) => {
				});
			} else {
				if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible ()) {
					ServiceBoot.Instance.GetErrorManager.ShowAlert (NewLoyalty.ServiceError.Model.ErrorModel.ErrorProv ());
				}
			}
		}

		async Task GetListProvince ()
		{
			iview.Loader (true);
			ProvinceResponse response = (await AccountInteractor.GetProvince ());
			iview.Loader (false);
			if (response != null && response.list != null) {
				// Provinces with an empty code are dropped and only codes reach the picker, not
				// names. If the response or its list is null nothing is shown, but the loader has
				// already been hidden.
				IEnumerable<string> list = response.list.Where (tmp => tmp.code != "").Select (tmp => tmp.code);

				iview.ShowListProvincia (list.ToList (), "Provincia");
			}
		}

		public void CheckProv(string prov)
		{
			// Clears the selected city when the province differs from the one whose comuni were
			// last loaded, so a city from another province is not kept.
			if (this.oldProv != prov) {
				iview.ClearCitta ();
			}
		}

		async Task GetListComune (string prov)
		{
			// Recorded before the request, so CheckProv compares against this province even if the
			// call fails.
			oldProv = prov;
			iview.Loader (true);
			ComuneResponse response = (await AccountInteractor.GetComune (prov));
			iview.Loader (false);
			if (response != null && response.list != null) {
				// Entries with an empty cadastral code are skipped; the picker shows the city
				// name.
				IEnumerable<string> list = response.list.Where (tmp => tmp.cadastralCode != "").Select (tmp => tmp.city);

				iview.ShowListComune (list.ToList (), "Comune");
			}
		}

		public void ActionEdit()
		{
			ConstantAnalytics.DatiPersonali (true);
			// Passes HandleEventHandler so that a home tap during editing leads to ExitPage(true)
			// and its confirm page. SalvaAnagrafica passes the same handler with false after a
			// successful save.
			HomePresenter.Instance.SetBlockTapHome (true, HandleEventHandler);
		}

		private void HandleEventHandler (object sender, EventArgs e)
		{
			ExitPage (true);
		}

		public void OnViewReady(bool reset = false)
		{
			// With reset true the analytics call is skipped and only the data is reloaded.
			if (!reset) {
				ConstantAnalytics.DatiPersonali (false);
			}
			GetDatiPersonali ();
		}

		public string GetTitleLabelRightHeader()
		{
			return "Modifica";
		}

		public string GetTitleSection()
		{
			return "Dati personali";
		}

		public string GetTitleButton()
		{
			return "Salva";
		}

		public string GetTitleButtonAnnulla()
		{
			return "Annulla";
		}

		public string GetTitleProfessione()
		{
			return "Professione";
		}

		public string GetTitleTipoFamiglia()
		{
			return "Tipologia di famiglia";
		}

		void GetDatiPersonali ()
		{
			LoginResponse loginResposnse = SessionManager.Instance.loginResponse;
			DatiAnagraficiModel model = new DatiAnagraficiModel ();
			// Cached data exists: each null field becomes an empty string, names are upper-cased,
			// and job and family keys become descriptions, or a single space when no config entry
			// matches.
			if (SessionManager.Instance.datiAnagraficiResponse != null) {
				string job = SessionManager.Instance.datiAnagraficiResponse.job;
				string fam = SessionManager.Instance.datiAnagraficiResponse.family;
				job = GetDescProfessione (job);
				fam = GetDescFamiglia (fam);
				model.sesso = SessionManager.Instance.datiAnagraficiResponse.sex != null ? SessionManager.Instance.datiAnagraficiResponse.sex : "";
				model.nome = SessionManager.Instance.datiAnagraficiResponse.name != null ? SessionManager.Instance.datiAnagraficiResponse.name.ToUpper() : "";
				model.cognome = SessionManager.Instance.datiAnagraficiResponse.surname != null ? SessionManager.Instance.datiAnagraficiResponse.surname.ToUpper() : "";
				model.codiceFiscale = SessionManager.Instance.datiAnagraficiResponse.cf != null ? SessionManager.Instance.datiAnagraficiResponse.cf : "";
				model.citta = SessionManager.Instance.datiAnagraficiResponse.city != null ? SessionManager.Instance.datiAnagraficiResponse.city : "";
				model.provincia = SessionManager.Instance.datiAnagraficiResponse.prov != null ? SessionManager.Instance.datiAnagraficiResponse.prov : "";
				model.cap = SessionManager.Instance.datiAnagraficiResponse.cap != null ? SessionManager.Instance.datiAnagraficiResponse.cap : "";
				model.dataDiNascita = SessionManager.Instance.datiAnagraficiResponse.birthday != null ? SessionManager.Instance.datiAnagraficiResponse.birthday : "";
				model.professione = job;
				model.tipologiaDiFamiglia = fam;
				iview.GetDatiPersonali (model);
			} else {
				// No cached data: GetAnagrifica fetches it and calls back here on success. If the
				// cache is still empty after that, the nested GetAnagrifica returns at once
				// because canCallGetAnagrafica is already false, so the two methods do not call
				// each other endlessly.
				GetAnagrifica ().ContinueWith ((arg) => {
				});
			}
		}

		public async Task GetAnagrifica ()
		{
			if (!canCallGetAnagrafica) {
				return;
			}
			iview.Loader (true);
			BaseResponse response = (await BackgroundRequest.Instance.GetStaticAnagrafica (TypeRequest.ManualShowAlert));
			canCallGetAnagrafica = false;
			// A null response or one without Data shows an error that navigates back. The loader
			// is hidden after either branch.
			if (response != null && response.Data != null) {
				GetDatiPersonali ();
			} else {
				Error ("Attenzione", "Servizio momentaneamente non disponibile!");
			}
			iview.Loader (false);
		}

		void Error (string title, string desc)
		{
			// Both handlers passed to ShowAlert navigate back, so the user leaves the page however
			// the alert is closed.
			ServiceBoot.Instance.GetErrorManager.ShowAlert (ErrorService.CustomError (title, desc, "ok"), (sender, e) => {
				if (iview != null) {
					iview.GoBack ();
				}
			}, (sender, e) => {
				if (iview != null) {
					iview.GoBack ();
				}
			});
		}

		public void SalvaDati(DatiAnagraficiModel dati)
		{

			// The view holds descriptions (valore) and the save sends keys (chiave). When no entry
			// matches, tmp[0] throws, the exception is logged and the description is sent
			// unchanged. For example, an entry with chiave "2" and valore "Studente" turns
			// "Studente" into "2".
			try {
				List<string> tmp = SessionManager.Instance.AppConfig.app.account.Professione.Where (x => x.valore == dati.professione).Select (x => x.chiave).ToList ();
				string outValue = tmp [0];
				dati.professione = outValue;

			} catch (Exception ex) {
				Logger.Log ("Professione non trovata " + ex.Message);
			}


			// Same mapping for family type, in its own try so that a failed job lookup does not
			// skip it.
			try {
				List<string> tmp = SessionManager.Instance.AppConfig.app.account.TipologiaDiFamiglia.Where (x => x.valore == dati.tipologiaDiFamiglia).Select (x => x.chiave).ToList ();
				string outValue = tmp [0];
				dati.tipologiaDiFamiglia = outValue;

			} catch (Exception ex) {
				Logger.Log ("Tipo Di Famiglia non trovata " + ex.Message);
			}
			// Returns without waiting; SalvaAnagrafica shows the outcome itself.
			SalvaAnagrafica (dati).ContinueWith ((arg) => {
			});
		}

		async Task SalvaAnagrafica (DatiAnagraficiModel dati)
		{
			iview.Loader (true);
			bool response = await accountInteractor.SalvaAnagrafica (dati);
			ThankYouModel model = new ThankYouModel ();
			model.CloseTypeEvent = CloseEventType.ACCOUNT;
			if (response) {
				// Unregisters the edit handler, so home taps no longer ask for confirmation.
				HomePresenter.Instance.SetBlockTapHome (false, HandleEventHandler);
				model.typeThankYouPage = TypeThankYouPage.OK_PAGE;
				model.Title = "I tuoi dati sono stati modificati con successo";
				// The name is read from the session data held before the refresh below. When it is
				// empty, the subtitle gets an empty name.
				string tmpInfo = !String.IsNullOrEmpty (SessionManager.Instance.datiAnagraficiResponse?.name) ? SessionManager.Instance.datiAnagraficiResponse?.name.ToUpper () : "";
				model.SubTitle = TagManager.ReplaceString ("Grazie, <name>. Abbiamo salvato correttamente i tuoi dati personali.", TAG.TAG_NAME, tmpInfo); 
				model.FirstButton = "Chiudi";
				// The cached data is reset and fetched again before ResetView, so ResetView runs
				// only after the refresh has been awaited.
				BackgroundRequest.Instance.ResetGetAnagrafica ();
				await BackgroundRequest.Instance.GetStaticAnagrafica (TypeRequest.AutomaticShowAlert);
				iview.ResetView ();
			} else {
				model.typeThankYouPage = TypeThankYouPage.KO_PAGE;
				model.Title = "Impossibile salvare i dati";
				model.SubTitle = "Riprova";
				model.FirstButton = "Chiudi";
			}
			// Analytics and the outcome page run for both success and failure, and the loader is
			// hidden before the page is shown.
			ConstantAnalytics.EsitoSalvaDatiPersonali (model.typeThankYouPage);
			ConstantAnalytics.ActionSalvaDatiPersonali (model.typeThankYouPage);
			iview.Loader (false);
			iview.ShowThankYouPage(model);
		}

		public void ExitPage(bool isEditModeEnabled)
		{
			// In edit mode the confirm page is shown instead of leaving. Otherwise the page closes
			// at once.
			if (isEditModeEnabled) {
				ConfermaModel modelSingle = new ConfermaModel ();
				modelSingle.Title = "Solo un attimo...";
				modelSingle.SubTitle = "Se annulli le modifiche perderai i dati non salvati. Confermi di voler uscire?";
				modelSingle.FirstButton = "Esci";
				modelSingle.SecondButton = "Annulla";
				iview?.ShowConfirmPage (modelSingle);
			} else {
				iview?.GoBack ();
			}
		}


		public string GetTitleModifica()
		{
			return "Modifica i tuoi dati";
		}

		public string GetTitleSesso()
		{
			return "Sesso";
		}

		public List<string> GetListSesso()
		{
			List<string> sesso = new List<string> ();
			sesso.Add ("Maschio");
			sesso.Add ("Femmina");
			return sesso;
		}

		public List<string> GetListProfessione()
		{
			// Returns null when the config or list is missing or empty, whereas
			// GetListTipologiaFamiglia returns an empty list in that case; callers must handle
			// null.
			List<Professione> profList = SessionManager.Instance.AppConfig?.app?.account?.Professione;
			if (profList != null && profList.Count > 0) {
				return profList.Select (tmp => tmp.valore).ToList ();
			}
			return null;
		}

		string GetDescProfessione(string chiave)
		{
			// A null key is treated as empty, so it matches only an entry whose chiave is empty.
			// Without a match the result is a single space, not an empty string.
			chiave = chiave == null ? "" : chiave;
			List<Professione> profList = SessionManager.Instance.AppConfig?.app?.account?.Professione;
			if (profList != null && profList.Count > 0) {
				IEnumerable<string> list = profList.Where (tmp => tmp.chiave == chiave).Select (tmp => tmp.valore);
				if (list != null && list.Any ()) {
					return list.ElementAt (0);
				}
			}
			return " ";
		}

		string GetDescFamiglia(string chiave)
		{
			// Same lookup as GetDescProfessione over the family-type list, with the same
			// single-space fallback.
			chiave = chiave == null ? "" : chiave;
			List<TipologiaDiFamiglia> profList = SessionManager.Instance.AppConfig?.app?.account?.TipologiaDiFamiglia;
			if (profList != null && profList.Count > 0) {
				IEnumerable<string> list = profList.Where (tmp => tmp.chiave == chiave).Select (tmp => tmp.valore);
				if (list != null && list.Any ()) {
					return list.ElementAt (0);
				}
			}
			return " ";
		}

		public List<string> GetListTipologiaFamiglia()
		{
			List<TipologiaDiFamiglia> famList = SessionManager.Instance.AppConfig?.app?.account?.TipologiaDiFamiglia;
			if (famList != null && famList.Count > 0) {
				return famList.Select (tmp => tmp.valore).ToList ();
			}
			return new List<string>();
		}

	}

	/// <summary>
	/// Display model passed to the view. professione and tipologiaDiFamiglia hold descriptions
	/// while shown, and SalvaDati replaces them with config keys before saving; GetDatiPersonali
	/// fills every field with a non-null value.
	/// </summary>
	public class DatiAnagraficiModel
	{
		public string nome { get; set; }

		public string cognome { get; set; }

		public string sesso { get; set; }

		public string dataDiNascita { get; set; }

		public string codiceFiscale { get; set; }

		public string citta { get; set; }

		public string provincia { get; set; }

		public string cap { get; set; }

		public string professione { get; set; }

		public string tipologiaDiFamiglia { get; set; }
	}
}
