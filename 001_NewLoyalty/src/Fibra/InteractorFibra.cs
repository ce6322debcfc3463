/*
 * Wraps the fibre-offer backend calls: address autocomplete for towns, streets and house numbers,
 * the eligible supplies, coverage checks, lead submission and provisioning tracking. The request
 * calls go through Connector.Instance.PostRequestAsync against the UTILITY microservice.
 * Successful payloads get the response Status copied onto them and passed to
 * Connector.Instance.ManagementError. Failures become an empty list, null or false. One shared
 * instance also caches the user's contact consents fetched by GetConsensiFibra, and
 * GetConsensiNumero and GetConsensiEmail read that cache, so they only return data after that call
 * has stored a result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using NewLoyalty.Forniture.Interface;
using NewLoyalty.Forniture;
using NewLoyalty.Utils;
using NewLoyalty.Proxy;
using NewLoyalty.Models.REST.Responses;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Fibra.autocomplete.Model;
using NewLoyalty.Fibra.autocomplete.Model.response;
using NewLoyalty.Fibra.autocomplete.Model.request;
using NewLoyalty.Enumerators;
using NewLoyalty.Fibra.forniture;
using NewLoyalty.Account.ContattiEConsensi;
using NewLoyalty.Account.Model;

namespace NewLoyalty.Fibra
{
    /// <summary>
    /// Callers reach the class only through Instance, because the constructor is private; the
    /// cached consents therefore live as long as that single object.
    /// </summary>
    public class InteractorFibra
    {
        static InteractorFibra instance;
        /// <summary>
        /// The instance is created lazily on the first read and then reused by every later read.
        /// </summary>
        public static InteractorFibra Instance
        {
            get
            {
                if (instance == null)
                    instance = new InteractorFibra();
                return instance;
            }
        }

        ContattiEConsensiInteractor interactorConsensi;
        /// <summary>
        /// Assigned only inside GetConsensiFibra; while it is null, both consent getters return an
        /// empty string.
        /// </summary>
        private GetContactResponse consensiFibra;

        private InteractorFibra()
        {
            this.interactorConsensi = new ContattiEConsensiInteractor();
        }

        /// <summary>
        /// The null-conditional chain returns null instead of throwing when the app or fibra
        /// section of the stored configuration is absent.
        /// </summary>
        public PreviewFibra GetPreviewFibra()
        {
            return SessionManager.Instance.AppConfig.app?.fibra?.Preview;
        }

        /// <summary>
        /// Third step of the address autocomplete: looks up house numbers for a street identifier
        /// plus the typed text, and passes CancellRequest through to the connector unchanged.
        /// </summary>
        public async Task<List<NumeroCivicoFibra>> GetNumeroCivico(string egonstrada, string stringacivico, Action<CancellationTokenSource> CancellRequest)
        {
            RequestNumeroCivicoFibra request = new RequestNumeroCivicoFibra();
            request.content = new RequestNumeroCivicoFibra.DataContent();
            request.content.egonstrada = egonstrada;
            request.content.stringacivico = stringacivico;

            BaseResponse response = await Connector.Instance.PostRequestAsync<ResponseNumeroCivicoFibra>("v1/getubiestcivico", request, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 1000, CancellRequest);
            // A null response, an unsuccessful status, missing data or data of another type all
            // yield an empty list, so callers can bind the result without a failure branch.
            if (response != null && response.IsResponseSuccess() && response.Data != null && response.Data is ResponseNumeroCivicoFibra)
            {
                ResponseNumeroCivicoFibra risultato = response.Data as ResponseNumeroCivicoFibra;
                // The status is copied onto the payload before ManagementError, which receives an
                // empty message together with that status.
                risultato.Status = response.Status;
                Connector.Instance.ManagementError(string.Empty, risultato.Status);
                // The list inside the payload is returned as received from the response.
                return risultato.Civici;
            }
            else
            {
                return new List<NumeroCivicoFibra>();
            }
        }

        /// <summary>
        /// Second autocomplete step: streets within the town identified by egonComune, filtered by
        /// the typed town and street text, with the same empty-list fallback as the house-number
        /// lookup.
        /// </summary>
        public async Task<List<IndirizzoFibra>> GetIndirizzo(string egonComune, string stringaComune, string stringaStrada, Action<CancellationTokenSource> CancellRequest)
        {
            RequestComuneIndirizzo request = new RequestComuneIndirizzo();
            request.content = new RequestComuneIndirizzo.DataContent();
            request.content.egonComune = egonComune;
            request.content.stringacomune = stringaComune;
            request.content.stringastrada = stringaStrada;

            BaseResponse response = await Connector.Instance.PostRequestAsync<ResponseIndirizzoComuneFibra>("v1/getubiestindirizzo", request, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 1000, CancellRequest);
            if (response != null && response.IsResponseSuccess() && response.Data != null && response.Data is ResponseIndirizzoComuneFibra)
            {
                ResponseIndirizzoComuneFibra risultato = response.Data as ResponseIndirizzoComuneFibra;
                risultato.Status = response.Status;
                Connector.Instance.ManagementError(string.Empty, risultato.Status);
                return risultato.Indirizzi;
            }
            else
            {
                return new List<IndirizzoFibra>();
            }
        }

        /// <summary>
        /// First autocomplete step: towns that match the typed text; its results supply the town
        /// identifier that GetIndirizzo expects.
        /// </summary>
        public async Task<List<ComuneFibra>> GetComuni(string stringaComune, Action<CancellationTokenSource> CancellRequest)
        {
            RequestComuneFibra request = new RequestComuneFibra();
            request.content = new RequestComuneFibra.DataContent();
            request.content.stringacomune = stringaComune;

            BaseResponse response = await Connector.Instance.PostRequestAsync<ResponseComuneFibra>("v1/getubiestcomune", request, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 1000, CancellRequest);
            if (response != null && response.IsResponseSuccess() && response.Data != null && response.Data is ResponseComuneFibra)
            {
                ResponseComuneFibra risultato = response.Data as ResponseComuneFibra;
                risultato.Status = response.Status;
                Connector.Instance.ManagementError(string.Empty, risultato.Status);
                return risultato.Comuni;
            }
            else
            {
                return new List<ComuneFibra>();
            }
        }

        /// <summary>
        /// Takes no cancellation callback and sends an empty HerokuBaseRequest. Unlike the
        /// autocomplete calls, the check here does not include IsResponseSuccess, so any response
        /// that carries a FibraForniture payload is returned with its Status set. Otherwise the
        /// method returns null.
        /// </summary>
        public async Task<FibraForniture> GetForniturePerFibra()
        {
            HerokuBaseRequest request = new HerokuBaseRequest();
            BaseResponse response = await Connector.Instance.PostRequestAsync<FibraForniture>("v1/eleggibilitafibraapp", request, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 2000);
            
            if (response != null && response.Data != null && response.Data is FibraForniture)
            {
                FibraForniture risultato = response.Data as FibraForniture;
                risultato.Status = response.Status;
                Connector.Instance.ManagementError(string.Empty, risultato.Status);
                return risultato;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Submits a contact request for the fibre offer. The url, descrizioneOfferta and flagFibra
        /// fields are fixed values, and only the name, phone and address parts come from the
        /// caller.
        /// </summary>
        public async Task<bool> LeadConsensati(string nom, string cogn, string com, string ind, string civ, string num)
        {
            RequestLeadConsensati request = new RequestLeadConsensati(){
                content = new RequestLeadConsensati.DataContent(){
                    numeroTelefono = num,
                    nome = nom,
                    cognome = cogn,
                    url = "adobe_app_fibra",
                    descrizioneOfferta = "adobe_app_fibra",
                    flagFibra = "Y",
                    comune = com,
                    indirizzo = ind,
                    civico = civ
                }
            };
                
            BaseResponse response = await Connector.Instance.PostRequestAsync<BaseResponse>("v1/leadconsensati", request, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 1000);
            // ManagementError runs whenever a response came back, including unsuccessful ones. The
            // boolean is true only when that response also reports success.
            if (response != null)
                Connector.Instance.ManagementError(string.Empty, response.Status);
            return (response != null && response.IsResponseSuccess());
        }

        /// <summary>
        /// Coverage check for a street and house number, identified both by id and by text,
        /// together with a supply code. Callers must handle null, which stands for any failed or
        /// mistyped response.
        /// </summary>
        public async Task<ResponseCoperturaFibraApp> CoperturaFornitura(string egonStrada, string egonCivico, string civico, string podPdr)
        {
            RequestCoperturaFibraApp request = new RequestCoperturaFibraApp(){
                content = new RequestCoperturaFibraApp.DataContent(){
                    idstrada = egonStrada,
                    idhousenumber = egonCivico,
                    numeroCivico = civico,
                    podPdr = podPdr
                }
            };

            BaseResponse response = await Connector.Instance.PostRequestAsync<ResponseCoperturaFibraApp>("v1/coperturafibraapp", request, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 1000);
            if (response != null && response.IsResponseSuccess() && response.Data != null && response.Data is ResponseCoperturaFibraApp)
            {
                ResponseCoperturaFibraApp risultato = response.Data as ResponseCoperturaFibraApp;
                risultato.Status = response.Status;
                // Passes response.Status directly; it is the same value just assigned to
                // risultato.Status.
                Connector.Instance.ManagementError(string.Empty, response.Status);
                return risultato;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the mobile number only when the cached terziCellulare consent is "si" in any
        /// letter case. For example, "SI" returns telefonoCellulare, or an empty string if that is
        /// null, while "no" or a missing consent returns an empty string.
        /// </summary>
        public string GetConsensiNumero()
        {
            if (this.consensiFibra != null && this.consensiFibra.contatti != null)
            {
                // Writing the empty string back normalizes the cached object, so the ToLower call
                // on the next line cannot hit null.
                this.consensiFibra.contatti.terziCellulare = this.consensiFibra.contatti.terziCellulare != null ? this.consensiFibra.contatti.terziCellulare : string.Empty;
                if (this.consensiFibra.contatti.terziCellulare.ToLower().Equals("si"))
                {
                    return this.consensiFibra.contatti.telefonoCellulare == null ? string.Empty : this.consensiFibra.contatti.telefonoCellulare;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Mirrors GetConsensiNumero for email: it returns the address only when terziEmail is "si"
        /// in any case, and otherwise an empty string.
        /// </summary>
        public string GetConsensiEmail()
        {
            if (this.consensiFibra != null && this.consensiFibra.contatti != null)
            {
                this.consensiFibra.contatti.terziEmail = this.consensiFibra.contatti.terziEmail != null ? this.consensiFibra.contatti.terziEmail : string.Empty;
                if (this.consensiFibra.contatti.terziEmail.ToLower().Equals("si"))
                {
                    return this.consensiFibra.contatti.email == null ? string.Empty : this.consensiFibra.contatti.email;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Fetches the contact consents, caches them, and tells the view whether to hide the fibre
        /// banner. The banner is shown only when at least one third-party consent is "si".
        /// </summary>
        public async Task GetConsensiFibra(IFornitureView iview)
        {
            try
            {
                BaseResponse consensi = await this.interactorConsensi.GetContact();
                // The cache is replaced only when the payload has the expected type; otherwise the
                // previously cached consents stay in place.
                if (consensi != null && consensi.Data is GetContactResponse)
                {
                    this.consensiFibra = consensi.Data as GetContactResponse;
                    // When the payload type matches but contatti is null, no branch calls
                    // HiddenBannerFibra, so the view keeps its current banner state.
                    if (this.consensiFibra != null && this.consensiFibra.contatti != null)
                    {
                        this.consensiFibra.contatti.terziEmail = this.consensiFibra.contatti.terziEmail != null ? this.consensiFibra.contatti.terziEmail : string.Empty;
                        this.consensiFibra.contatti.terziFisso = this.consensiFibra.contatti.terziFisso != null ? this.consensiFibra.contatti.terziFisso : string.Empty;
                        this.consensiFibra.contatti.terziCellulare = this.consensiFibra.contatti.terziCellulare != null ? this.consensiFibra.contatti.terziCellulare : string.Empty;

                        // Each comparison ignores case once the nulls are gone. For example,
                        // terziEmail "No", terziFisso null (now "") and terziCellulare "Si" give
                        // gestisci true, so HiddenBannerFibra(false) shows the banner.
                        bool gestisci = this.consensiFibra.contatti.terziEmail.ToLower().Equals("si") || this.consensiFibra.contatti.terziFisso.ToLower().Equals("si") || this.consensiFibra.contatti.terziCellulare.ToLower().Equals("si");
                        iview.HiddenBannerFibra(!gestisci);
                        return;
                    }
                }
                else
                {
                    iview.HiddenBannerFibra(true);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                iview.HiddenBannerFibra(true);
            }

        }

        /// <summary>
        /// Fetches fibre provisioning states with an empty request. As in GetForniturePerFibra,
        /// success is judged only by the payload type, and anything else yields an empty list.
        /// </summary>
        public async Task<List<Provisioning>> FibraTracking()
        {
            HerokuBaseRequest request = new HerokuBaseRequest();
            BaseResponse response = await Connector.Instance.PostRequestAsync<ResponseFibraTracking>("v1/trackfibraapp", request, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 2000);

            if (response != null && response.Data != null && response.Data is ResponseFibraTracking)
            {
                ResponseFibraTracking risultato = response.Data as ResponseFibraTracking;
                risultato.Status = response.Status;
                Connector.Instance.ManagementError(string.Empty, risultato.Status);
                return risultato.Provisioning;
            }
            else
            {
                return new List<Provisioning>();
            }
        }

    }
}
