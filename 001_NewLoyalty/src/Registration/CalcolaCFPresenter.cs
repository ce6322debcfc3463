/*
 * Backs the screen that computes the codice fiscale from personal data. Setters store each field,
 * either in the shared registration request (name, surname, foreign state) or in private strings,
 * and most of them call Check to update the create button. The birthplace follows one of two paths
 * chosen by the natoInItalia answer: province then town, or foreign state. Province, town and
 * state lists are fetched asynchronously and handed to the view; the town and state lists are kept
 * so GetCadCode can turn the chosen name into a cadastral code. CreateCF assembles the request
 * from these fields and passes it, with the view, to InteractorRegistrazione.
 */
using System;
using NewLoyalty.Account;
using NewLoyalty.Account.DatiPersonali.Model;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;

namespace NewLoyalty.Registration
{
    public class CalcolaCFPresenter
    {
        private readonly ICalcolaCFView view;
        /// <summary>
        /// Towns loaded for the chosen province. Check and GetCadCode branch on natoInItalia, not
        /// on this list.
        /// </summary>
        private List<Comune> listComuni;
        /// <summary>
        /// Foreign states from the last GetListStati call. ValidStato and GetCadCode match names
        /// against it, so both fail until it has loaded.
        /// </summary>
        private List<StatoEsteroResponse> listStati;
        /// <summary>
        /// Form values start as empty strings, so Check's IsNullOrEmpty tests fail and the Equals
        /// calls in CreateCF and GetCadCode never run on null before the user picks anything.
        /// </summary>
        private string sesso = "";
        /// <summary>
        /// Holds "Si" or "No" from GetListNatoInItalia. Only the exact value "Si" selects the
        /// Italian path; anything else, including empty, selects the foreign one.
        /// </summary>
        private string natoInItalia = "";
        private string dataNasc = "";
        private string comu = "";
        private string prov = "";
        private string stato = "";

        public string Title { get { return "Calcola il codice fiscale"; } }
        public string ButtonName { get { return "Crea"; } }
        public string HintName { get { return "Nome"; } }
        public string HintSurname { get { return "Cognome"; } }
        public string HintSex { get { return "Sesso"; } }
        public string HintNatoItalia { get { return "Sei nato in Italia?"; } }
        public string HintDate { get { return "Data di nascita"; } }
        public string HintComune { get { return "Comune di nascita"; } }
        public string HintProv { get { return "Provincia di nascita"; } }
        public string HintStato { get { return "Stato estero di nascita"; } }
        public string TitlePopUpSesso { get { return "Sesso"; } }
        public string TitlePopUpNatoInItalia { get { return "Sei nato in Italia?"; } }
        public string ButtonPopUp { get { return "Annulla"; } }

        public CalcolaCFPresenter(ICalcolaCFView view)
        {
            this.view = view;
        }

        public void OnViewReady()
        {
            view.EnableButton(false);
            ConstantAnalytics.Registrazione(ConstantAnalytics.Type.CreaCodFisc_TrackState);
        }

        public void SetNome(string nome)
        {
            SessionManager.Instance.RegisterRequest.Content.nome = nome;
        }

        public void SetCognome(string cognome)
        {
            SessionManager.Instance.RegisterRequest.Content.cognome = cognome;
        }

        /// <summary>
        /// Stores the typed foreign-state text and reloads the state list exactly when it reaches
        /// three characters. Typing a fourth character does not reload it.
        /// </summary>
        public void SetInizialeStato(string statoEstero)
        {
            SessionManager.Instance.RegisterRequest.Content.statoEstero = statoEstero;
            if (SessionManager.Instance.RegisterRequest.Content.statoEstero.Length == 3)
            {
                GetListStati();
            }
        }

        /// <summary>
        /// Enables the create button only when every field needed for the active birth path is set.
        /// The path is chosen by the answer to natoInItalia.
        /// </summary>
        public void Check()
        {
            if (natoInItalia == "Si")
            {
                view.EnableButton(PresenterRegistrazione.ValidName(SessionManager.Instance.RegisterRequest.Content.nome) &&
                                  PresenterRegistrazione.ValidName(SessionManager.Instance.RegisterRequest.Content.cognome) &&
                                  !String.IsNullOrEmpty(sesso) &&
                                  !String.IsNullOrEmpty(natoInItalia) &&
                                  !String.IsNullOrEmpty(dataNasc) &&
                                  !String.IsNullOrEmpty(comu) &&
                                  !String.IsNullOrEmpty(prov));
            }
            else
            {
                // On the foreign path province and town are ignored, and the state must match a
                // loaded state name exactly.
                view.EnableButton(PresenterRegistrazione.ValidName(SessionManager.Instance.RegisterRequest.Content.nome) &&
                                  PresenterRegistrazione.ValidName(SessionManager.Instance.RegisterRequest.Content.cognome) &&
                                  !String.IsNullOrEmpty(sesso) &&
                                  !String.IsNullOrEmpty(natoInItalia) &&
                                  !String.IsNullOrEmpty(dataNasc) &&
                                  ValidStato(stato));
            }
        }

        /// <summary>
        /// Does not call Check, so the button reflects a new date only after another setter runs.
        /// </summary>
        public void SetDataDiNascita(string value_)
        {
            dataNasc = value_;
        }

        public void SetComune(string value_)
        {
            comu = value_;
            Check();
        }

        /// <summary>
        /// A different province invalidates the chosen town, so the town is emptied and the view's
        /// town field cleared before Check runs. Re-selecting the same province keeps the town.
        /// </summary>
        public void SetProv(string value_)
        {
            if (prov != null && value_ != prov)
            {
                comu = string.Empty;
                view.ClearCitta();
            }
            prov = value_;
            Check();
        }

        public void SetStato(string value_)
        {
            stato = value_;
            Check();
        }

        public void SetSesso(string value_)
        {
            sesso = value_;
            Check();
        }

        /// <summary>
        /// Makes an exact, case-sensitive comparison against the state names in listStati. An empty
        /// value or an unloaded list gives false.
        /// </summary>
        public bool ValidStato(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            if (listStati == null)
            {
                return false;
            }
            try
            {
                for (int i = 0; i < listStati.Count; i++)
                {
                    if (value == listStati[i].state)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
            return false;
        }

        /// <summary>
        /// The first entry maps to gender "M" in CreateCF; any other value becomes "F".
        /// </summary>
        public List<string> GetListSesso()
        {
            var list = new List<string>();
            list.Add("Maschio");
            list.Add("Femmina");
            return list;
        }

        public void SetNatoInItalia(string value_)
        {
            natoInItalia = value_;
            Check();
        }

        /// <summary>
        /// Check and GetCadCode compare against the literal "Si" returned here.
        /// </summary>
        public List<string> GetListNatoInItalia()
        {
            var list = new List<string>();
            list.Add("Si");
            list.Add("No");
            return list;
        }

        public void TapListProvince()
        {
            GetListProvince();
        }

        public void TapListStati()
        {
            GetListStati();
        }

        /// <summary>
        /// An empty province shows the province error alert instead of loading towns, unless
        /// another alert is already visible.
        /// </summary>
        public void TapListComune(string prov)
        {
            if (!string.IsNullOrEmpty(prov))
            {
                GetListComune(prov);
            }
            else
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorProv());
                }
            }
        }

        /// <summary>
        /// Called without await, so the loader state and the list display happen after the tap
        /// handler returns. Storing listComuni lets GetCadCode look up the town on the Italian
        /// path.
        /// </summary>
        private async Task GetListComune(string provTmp)
        {
            view.Loader(true);
            var response = await AccountInteractor.GetComune(provTmp);
            view.Loader(false);
            if (response != null && response.list != null)
            {
                listComuni = response.list;
                // Towns whose cadastral code is the empty string are left out of the displayed
                // names, while listComuni keeps the whole response.
                var list = response.list.Where(tmp => tmp.cadastralCode != "").Select(tmp => tmp.city);
                view.ShowListComune(list.ToList(), "Comune");
            }
        }

        /// <summary>
        /// Loads provinces and shows their codes, skipping empty ones. Nothing is stored here, so
        /// the chosen value reaches the presenter only through SetProv.
        /// </summary>
        private async Task GetListProvince()
        {
            view.Loader(true);
            var response = await AccountInteractor.GetProvince();
            view.Loader(false);
            if (response != null && response.list != null)
            {
                var list = response.list.Where(tmp => tmp.code != "").Select(tmp => tmp.code);
                view.ShowListProvincia(list.ToList(), "Provincia");
            }
        }

        /// <summary>
        /// Started without await from both TapListStati and SetInizialeStato. The full response is
        /// kept in listStati, while only states with a non-empty cadastral code are displayed.
        /// </summary>
        private async Task GetListStati()
        {
            view.Loader(true);
            var response = await AccountInteractor.GetStatiEsteri();
            view.Loader(false);
            if (response != null && response.list != null)
            {
                listStati = response.list;
                var list = response.list.Where(tmp => tmp.cadastralCode != "").Select(tmp => tmp.state);
                view.ShowListStati(list.ToList(), "StatoEstero");
            }
        }

        /// <summary>
        /// Builds the request from the session's name and surname plus the private fields. Gender
        /// is "M" only for the exact string "Maschio", and cadCode comes from whichever birth path
        /// GetCadCode follows.
        /// </summary>
        public void CreateCF()
        {
            var jsonRequest = new CFGeneratorRequest
            {
                Content = new CFGeneratorRequest.DataContent()
                {
                    birthday = dataNasc,
                    surname = SessionManager.Instance.RegisterRequest.Content.cognome,
                    name = SessionManager.Instance.RegisterRequest.Content.nome,
                    gender = sesso.Equals("Maschio") ? "M" : "F",
                    cadCode = GetCadCode()
                }
            };

            InteractorRegistrazione.CalcolaCodFiscaRequest(jsonRequest, view);
        }

        /// <summary>
        /// Looks up the cadastral code by exact town or state name. It returns "" when nothing
        /// matches or no list is loaded. When born in Italy, the foreign country is never
        /// used.
        /// </summary>
        private string GetCadCode()
        {
            if(natoInItalia == "Si")
            {
                // Matches by exact city name. If two towns share the name, the first one in the
                // response wins.
                var comune = listComuni?.Where(x => comu.Equals(x.city))?.FirstOrDefault();
                return comune == null ? "" : comune.cadastralCode;
            }

            var statoEstero = listStati?.Where(x => stato.Equals(x.state))?.FirstOrDefault();
            return statoEstero == null ? "" : statoEstero.cadastralCode;
        }
    }
}
