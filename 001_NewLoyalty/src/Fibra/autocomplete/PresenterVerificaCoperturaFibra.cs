/*
 * Drives the fiber coverage form as a three-step cascade. Typing in the municipality, street or
 * house-number input starts a search through InteractorFibra, and choosing a result unlocks the
 * next input. The chosen items stay in fields until TapCTA copies them into SessionManager and
 * runs the coverage check. That check either shows a confirmation popup or sends the view to the
 * lead flow. OnViewReady must run first, because it clears the session selections and disables the
 * later inputs and the button. Each search keeps its own CancellationTokenSource, so a newer
 * request cancels the pending one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NewLoyalty.Managers;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Fibra.autocomplete.Model.response;
using NewLoyalty.Fibra.autocomplete.Model;
using NewLoyalty.Fibra.leadACaldo;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Utils;
using NewLoyalty.ServiceError.Model;

namespace NewLoyalty.Fibra.autocomplete
{
    public class PresenterVerificaCoperturaFibra
    {

        InterfaceVerificaCoperturaFibra Iview;
        InteractorFibra interactor;

        public PresenterVerificaCoperturaFibra(InterfaceVerificaCoperturaFibra Iview)
        {
            this.Iview = Iview;
            interactor = InteractorFibra.Instance;
        }
        /// <summary>
        /// House numbers are searched from the first typed character, while municipality and street
        /// searches wait for MIN_CHARS.
        /// </summary>
        public const int MIN_CHARS_HOUSE = 1;
        /// <summary>
        /// Read once from the app configuration when the type is first used, so the configuration
        /// must already be loaded by then.
        /// </summary>
        public static readonly int MIN_CHARS = SessionManager.Instance.AppConfig.app.fibra.verificaCoperturaFibra.minChars;

        /// <summary>
        /// Current selections; each Choose method clears the selections that depend on it, so a
        /// street never survives a change of municipality.
        /// </summary>
        ComuneFibra comuneFibra;
        IndirizzoFibra indirizzoFibra;
        NumeroCivicoFibra numeroCivicoFibra;

        /// <summary>
        /// Latest results of each search; they are set to null while a new search runs and when the
        /// typed text is too short.
        /// </summary>
        List<ComuneFibra> comuni;
        List<IndirizzoFibra> indirizzi;
        List<NumeroCivicoFibra> civici;

        string Characters;

        /// <summary>
        /// One token source per search; the interactor callback hands over a new source, and the
        /// previous one is cancelled first, so only the latest request per input stays pending.
        /// </summary>
        private CancellationTokenSource cancellationCivico;
        private CancellationTokenSource cancellationIndirizzo;
        private CancellationTokenSource cancellationComune;

        /// <summary>
        /// Resets the session selections so a previous check does not carry over, fills the labels
        /// from configuration, and leaves only the municipality input usable.
        /// </summary>
        public void OnViewReady()
        {
            SessionManager.Instance.comuneFibra = null;
            SessionManager.Instance.NumeroCivicoFibra = null;
            SessionManager.Instance.indirizzoFibra = null;
            Iview.SetButton(SessionManager.Instance.AppConfig.app.fibra.verificaCoperturaFibra.button);
            Iview.SetHeader(SessionManager.Instance.AppConfig.app.fibra.verificaCoperturaFibra.title, SessionManager.Instance.AppConfig.app.fibra.verificaCoperturaFibra.titlePag, SessionManager.Instance.AppConfig.app.fibra.verificaCoperturaFibra.subTitlePag);
            Iview.SetHintLabel(new ModelCityAutocompleteBody());
            Iview.SetFooter(SessionManager.Instance.AppConfig.app.fibra.verificaCoperturaFibra.footer);
            Iview.EnableButton(false);
            Iview.EnableAddressEt(false);
            Iview.EnableHouseNumberEt(false);
        }

        public void OnAppear() {

            ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.InserimentoDatiIndirizzo);

        }

        /// <summary>
        /// Case-insensitive substring filter over the cached house numbers; for example, "12"
        /// matches "12", "112" and "12b". Null text returns the cached list itself. With non-null
        /// text, civici must already be loaded.
        /// </summary>
        private List<NumeroCivicoFibra> FiltraNumeri(string Characters)
        {
            if (Characters != null)
            {
                var result = civici.Where(tmp =>
                {

                    return tmp.descCivico.ToLower().Contains(Characters.ToLower());
                    
                });
                if (result == null) return civici;
                else return result.ToList();
            }
            else
            {
                return civici;
            }

        }
        /// <summary>
        /// An address matches when the text appears, ignoring case, in its CAP, region, province,
        /// municipality or street. For example, "roma" keeps every street of Roma and any street
        /// whose name contains it. Every one of these fields is lowered, so each must be non-null.
        /// </summary>
        private List<IndirizzoFibra> FiltraIndirizzi(string Characters)
        {
            if (Characters != null)
            {
                var result = indirizzi.Where(tmp =>
                {

                    return tmp.descCAP.ToLower().Contains(Characters.ToLower())
                            || tmp.descRegione.ToLower().Contains(Characters.ToLower())
                            || tmp.descProvincia.ToLower().Contains(Characters.ToLower())
                            || tmp.descComune.ToLower().Contains(Characters.ToLower())
                            || tmp.descStrada.ToLower().Contains(Characters.ToLower());
                });
                if (result == null) return indirizzi;
                else return result.ToList();
            }
            else
            {
                return indirizzi;
            }

        }
        /// <summary>
        /// Same matching as FiltraIndirizzi over CAP, region, province and municipality only; null
        /// text returns the cached list unchanged.
        /// </summary>
        private List<ComuneFibra> FiltraComuni(string Characters)
        {
            if (Characters != null)
            {
                var result=comuni.Where(tmp =>
                {

                    return   tmp.descCAP.ToLower().Contains(Characters.ToLower())
                            || tmp.descRegione.ToLower().Contains(Characters.ToLower())
                            || tmp.descProvincia.ToLower().Contains(Characters.ToLower())
                            || tmp.descComune.ToLower().Contains(Characters.ToLower());
                });
                if (result == null) return comuni;
                else return result.ToList();
            }
            else
            {
                return comuni;
            }
            
        }

        /// <summary>
        /// Runs on each edit of an input. It disables the button, because the edit may invalidate
        /// the selection, and clears and disables the input below the edited one. It then either
        /// starts a new search, or, when the text is shorter than the minimum, cancels the pending
        /// search and pushes a null list to the view. Characters must not be null, because its
        /// Length is read.
        /// </summary>
        public void ShouldChangeCharacters(string Characters, TypeLabelHint typeLabelHint)
        {
            Iview.EnableButton(false);
            Logger.Log("Characters " + Characters);
            this.Characters = Characters;
            switch (typeLabelHint)
            {
                case TypeLabelHint.comune:
                    Iview.SetEmptyAddressEt();
                    Iview.EnableAddressEt(false);
                    if (Characters.Length >= MIN_CHARS)
                    {
                        comuni = null;
                        Iview.ClearListMunicipality();
                        // The task is not awaited; GetComuni itself updates the view when the
                        // response arrives.
                        GetComuni(Characters).ContinueWith(arg => { });
                    }
                    else
                    {
                        // Cancels the pending municipality request, if any, because its text no
                        // longer applies.
                        cancellationComune?.Cancel();
                        comuni = null;
                        Iview.PopulateListMunicipality(comuni);
                    }
                    break;
                case TypeLabelHint.indirizzo:
                    Iview.SetEmptyHouseNumberEt();
                    Iview.EnableHouseNumberEt(false);
                    if (Characters.Length >= MIN_CHARS)
                    {
                        indirizzi = null;
                        Iview.ClearListAddress();
                        // comuneFibra must be set here; in this class the street input is enabled
                        // only by ChooseComune.
                        GetIndirizzi(comuneFibra.egonComune, comuneFibra.descComune, Characters).ContinueWith(arg => { });
                    }
                    else
                    {
                        cancellationIndirizzo?.Cancel();
                        indirizzi = null;
                        Iview.PopulateListAddress(indirizzi);
                    }
                   
                    
                    break;
                case TypeLabelHint.civico:
                    if (Characters.Length >= MIN_CHARS_HOUSE)
                    {
                        civici = null;
                        Iview.ClearListHouseNumber();
                        // indirizzoFibra must be set here; the number input is enabled only by
                        // ChooseAddress.
                        GetCivici(indirizzoFibra.egonStrada, Characters).ContinueWith(arg => { });
                    }
                    else
                    {
                        cancellationCivico?.Cancel();
                        civici = null;
                        Iview.PopulateListHouseNumber(civici);
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the success popup from the chosen street and house number, so both must be set.
        /// Desc uses &lt;br&gt; markup for its line breaks, and the footer is hidden.
        /// </summary>
        AlertOreFree CreateModel()
        {
            var model = new AlertOreFree();
            model.Title = "La fibra di Fendetec è arrivata a casa tua!";
            model.Desc = "L’indirizzo " + indirizzoFibra.descStrada + " " + numeroCivicoFibra.descCivico
                + " è coperto.<br><br>"
                + "Per richiedere l’adesione all’offerta FIBRA DI FENDETEC non ti resta che scegliere l’offerta luce o gas che vuoi attivare per la tua nuova fornitura.<br><br>"
                         + "Vuoi farlo subito?<br>"
                        + "Fatti assistere da un nostro operatore.";
            model.TitleButton = "Prosegui";
            model.isVisibleFooter = false;
            model.TypeAlert = TypeAlertOreFree.FibraCoperturaOk;
            return model;
        }

        

        /// <summary>
        /// The callback receives the new request's token source. It cancels any previous source,
        /// then replaces it. The awaited result, which may be null, is stored and handed to the
        /// view.
        /// </summary>
        private async Task GetComuni(string stringaComune)
        {
          
            comuni = await interactor.GetComuni(stringaComune, obj =>
            {
                if (cancellationComune != null)
                {
                    Utils.Logger.Log("*** REQUEST COMUNI CANCELLATO ***"); cancellationComune.Cancel();
                }
                cancellationComune = obj;
            });
            Iview.PopulateListMunicipality(comuni);
        }

        /// <summary>
        /// Same cancel-and-replace pattern as GetComuni, using cancellationIndirizzo. The search is
        /// scoped by the chosen municipality's egon code and name, plus the typed street text.
        /// </summary>
        private async Task GetIndirizzi(string egonComune,string stringaComune,string stringaStrada)
        {

            indirizzi = await interactor.GetIndirizzo(egonComune,stringaComune, stringaStrada,obj =>
            {
                if (cancellationIndirizzo != null)
                {
                    Utils.Logger.Log("*** REQUEST COMUNI CANCELLATO ***"); cancellationIndirizzo.Cancel();
                }
                    cancellationIndirizzo = obj;
            });
            Iview.PopulateListAddress(indirizzi);
        }
        /// <summary>
        /// Same pattern using cancellationCivico; the search is scoped by the chosen street's egon
        /// code.
        /// </summary>
        private async Task GetCivici(string egonstrada,string stringaCivico)
        {

            civici = await interactor.GetNumeroCivico(egonstrada,stringaCivico,obj =>
            {
                if (cancellationCivico != null)
                {
                    Utils.Logger.Log("*** REQUEST COMUNI CANCELLATO ***"); cancellationCivico.Cancel();
                }
                cancellationCivico = obj;
            });
            Iview.PopulateListHouseNumber(civici);
        }

        /// <summary>
        /// Shows the loader around the coverage call, then branches on the result. If copertura
        /// equals "attiva" ignoring case (for example "ATTIVA"), it tracks the event and shows the
        /// confirmation popup. Any other or missing value sends the user to the lead flow to
        /// request a coverage update. A null result shows the generic service error, but only when
        /// no alert is already visible.
        /// </summary>
        private async Task VerificaCopertura(string egonStrada,string egonCivico,string numeroCivico)
        {
            Iview.Loader(true);
            var result = await interactor.CoperturaFornitura(egonStrada,egonCivico,numeroCivico,string.Empty);
            Iview.Loader(false);
            if (result != null)
            {
                if (result.copertura != null && result.copertura.ToLower().Equals("attiva"))
                {
                    ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.CoperturaIndirizzoConfermata);
                    Iview.ShowConfirmPopup(CreateModel());
                }
                else
                {
                    Iview.GoToLeadACaldo(TypeLeadFibra.RichiestaAggiornamentoCopertura);
                }
            }
            else
            {
                if (ServiceBoot.Instance.GetErrorManager.IsAlertVisible() == false)
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), null, null, null);
                }
            }
        }


        /// <summary>
        /// Picking a municipality drops any earlier street and house number, because they belonged
        /// to the previous one, and unlocks the street input.
        /// </summary>
        public void ChooseComune(ComuneFibra item)
        {
            comuneFibra = item;
            indirizzoFibra = null;
            numeroCivicoFibra = null;
            Iview.EnableAddressEt(true);
        }
        /// <summary>
        /// Picking a street drops any earlier house number and unlocks the number input.
        /// </summary>
        public void ChooseAddress(IndirizzoFibra item)
        {
            indirizzoFibra = item;
            numeroCivicoFibra = null;
            Iview.EnableHouseNumberEt(true);
        }
        /// <summary>
        /// The button is enabled only at the end of the chain; any later edit in
        /// ShouldChangeCharacters disables it again.
        /// </summary>
        public void ChooseHouseNumber(NumeroCivicoFibra item)
        {
            numeroCivicoFibra = item;
            Iview.EnableButton(true);
        }
        public void TapBack()
        {
            Iview.GoToBack();
        }
        /// <summary>
        /// ClickManager.CanClick, keyed by this presenter's ToString, gates repeated taps. The
        /// selections go into SessionManager before the check, whatever its outcome. indirizzoFibra
        /// and numeroCivicoFibra must be set; in this class the button is enabled only by
        /// ChooseHouseNumber.
        /// </summary>
        public void TapCTA()
        {
            if (ClickManager.CanClick(ToString()))
            {
                SessionManager.Instance.comuneFibra = comuneFibra;
                SessionManager.Instance.NumeroCivicoFibra = numeroCivicoFibra;
                SessionManager.Instance.indirizzoFibra = indirizzoFibra;
                VerificaCopertura(indirizzoFibra.egonStrada, numeroCivicoFibra.egonCivico,numeroCivicoFibra.descCivico).ContinueWith(arg => { });
            }
        }
        /// <summary>
        /// Uses the same tap guard, then opens the lead flow to request an address update.
        /// </summary>
        public void TapNonTrovoIndirizzo()
        {
            if (ClickManager.CanClick(ToString()))
            {
                Iview.GoToLeadACaldo(TypeLeadFibra.RichiestaAggiornamentoIndirizzo);
            }
        }

        /// <summary>
        /// Opens the lead flow for an activation request, without the click guard used by the tap
        /// handlers.
        /// </summary>
        public void GoToRichiestaAggiornamento()
        {
            Iview.GoToLeadACaldo(TypeLeadFibra.RichiestaAttivazione);
        }
    }
}
