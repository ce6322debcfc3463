/*
 * Wraps the PAG, TRACKING and UTILITY calls behind the bill and account-status screens and reports
 * back through EventHandler callbacks: complete receives the parsed payload as sender, and error
 * receives a message string or null. Most public entries start a private async task and attach an
 * empty continuation without awaiting it, so they return before the request ends and the callbacks
 * run later. Requests take the user's business partners and contract accounts from SessionManager
 * through GetDataCoppiaFromDictionary. Several steps clear SessionManager.listaStatiForniture or
 * set responseStatoFornitura, and the four delete flags and the static chart cache hold state
 * across calls.
 */
using System;
using NewLoyalty.Managers;
using System.Collections.Generic;
using NewLoyalty.Proxy;
using NewLoyalty.Enumerators;
using NewLoyalty.Utils;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.ServiziStatoConti.Rest;
using System.Linq;
using NewLoyalty.Bollette.Helper;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Graph;

namespace NewLoyalty.ServiziStatoConti
{
    public class InteractorServiziStatoConti
    {
        /// <summary>
        /// Key suffixes for the TRACKING deleteKey call; InternalEliminaStatoConti prefixes each
        /// with "web:" plus the username, document number or plan id.
        /// </summary>
        private const String key_pagabile = ":stato_conti_sap_pagabili";
        private const String key_pagate = ":stato_conti_sap_pagate";
        private const String key_rientro = ":stato_conti_sap_piano_di_rientro";
        private const String key_dettaglio = ":stato_conti_sap_dettaglio_fattura";

        /// <summary>
        /// Reset to false by EliminaStatoConti and set to true by the four delete callbacks;
        /// CompleteDelete fires the caller's handler only once all four are true.
        /// </summary>
        bool deletePagabili = false;
        bool deletePagate = false;
        bool deletePiano_di_rientro = false;
        bool deleteDettaglio_fattura = false;

        public InteractorServiziStatoConti()
        {

        }

        /// <summary>
        /// Asks PAG to clear its SAP cache, then drops the session's listaStatiForniture and calls
        /// complete with null arguments; the response body is not inspected.
        /// </summary>
        public void EliminaCacheForRateizzaEPullToRefresch(EventHandler complete = null)
        {
            this.InternalEliminaCacheForRateizzaEPullToRefresch(complete).ContinueWith(task => { });
        }

        async System.Threading.Tasks.Task InternalEliminaCacheForRateizzaEPullToRefresch(EventHandler complete)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            await Connector.Instance.GetRequestAsync<ResponsePianoDiRientro>(
                parameters,
                "gestione webv1/sap/clear",
                MicroservicesNames.PAG, TypeRequest.ManualShowAlertWithStatus, 1000);

            // With this null, GetTopBollette treats every account as not archive-enabled and uses
            // the payable list until the map is filled again.
            SessionManager.Instance.listaStatiForniture = null;

            if (complete != null)
            {
                complete(null, null);
            }
        }

        /// <summary>
        /// Flattens SessionManager.listaContiPerBusinessPartner, which maps a business partner to
        /// its contract accounts, into the inputList shape used by the fatture, archivioBollette
        /// and statoFornitura requests; an empty dictionary gives an empty list.
        /// </summary>
        public List<DataCoppia> GetDataCoppiaFromDictionary()
        {
            List<DataCoppia> lista = new List<DataCoppia>();
            foreach (var coppia in SessionManager.Instance.listaContiPerBusinessPartner)
            {
                DataCoppia daInserire = new DataCoppia()
                {
                    businessPartner = coppia.Key,
                    contoContrattuale = coppia.Value
                };
                lista.Add(daInserire);
            }
            return lista;
        }

        /// <summary>
        /// Clears the four cached account-status entries. A null numeroDoc or idPianoRata skips
        /// that key but still counts it as done. The flags are reset first so that true values left
        /// from an earlier run cannot fire complete early. The try only catches exceptions thrown
        /// while the tasks are being started.
        /// </summary>
        public void EliminaStatoConti(EventHandler complete, String numeroDoc, String idPianoRata)
        {
            try
            {
                deletePagabili = false;
                deletePagate = false;
                deletePiano_di_rientro = false;
                deleteDettaglio_fattura = false;
                AsyncEliminaStatoConti(complete, numeroDoc, idPianoRata);
            }
            catch (Exception e)
            {
                Logger.Log(e.Message);
            }
        }

        /// <summary>
        /// Starts all four deletions without awaiting any of them, so they run concurrently and
        /// finish in any order; each callback sets its own flag and then asks CompleteDelete
        /// whether all four are done.
        /// </summary>
        void AsyncEliminaStatoConti(EventHandler complete, String numeroDoc, String idPianoRata)
        {
            InternalEliminaStatoConti(new EventHandler((sender, e) =>
            {
                deletePagabili = true;
                CompleteDelete(complete);
            }), key_pagabile, numeroDoc, idPianoRata).ContinueWith(task => { });
            InternalEliminaStatoConti(new EventHandler((sender, e) =>
            {
                deletePagate = true;
                CompleteDelete(complete);
            }), key_pagate, numeroDoc, idPianoRata).ContinueWith(task => { });
            InternalEliminaStatoConti(new EventHandler((sender, e) =>
            {
                deletePiano_di_rientro = true;
                CompleteDelete(complete);
            }), key_rientro, numeroDoc, idPianoRata).ContinueWith(task => { });
            InternalEliminaStatoConti(new EventHandler((sender, e) =>
            {
                deleteDettaglio_fattura = true;
                CompleteDelete(complete);
            }), key_dettaglio, numeroDoc, idPianoRata).ContinueWith(task => { });
        }

        /// <summary>
        /// Runs after each deletion. With pagate, pagabili and dettaglio done but the repayment
        /// plan still pending, it does nothing; the fourth callback to arrive fires complete.
        /// </summary>
        void CompleteDelete(EventHandler complete)
        {
            if (deletePagate && deletePagabili && deleteDettaglio_fattura && deletePiano_di_rientro)
            {
                if (complete != null)
                {
                    complete(null, null);
                }

            }
        }

        /// <summary>
        /// Builds the key "web:" + identifier + suffix: the username for the two list keys, the
        /// document number for the invoice detail and the plan id for the repayment plan. For
        /// example, user "u" with key_pagate gives "web:u:stato_conti_sap_pagate".
        /// </summary>
        async System.Threading.Tasks.Task InternalEliminaStatoConti(EventHandler complete, String key, String numeroDoc, String idPianoRata)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();           
            string username = SessionManager.Instance.loginResponse.userUPN;
            if (key.Equals(key_pagate) || key.Equals(key_pagabile))
            {
                parameters.Add("key", "web:" + username + key);
            }   
            else if (key.Equals(key_dettaglio) && numeroDoc != null)
            {
                parameters.Add("key", "web:" + numeroDoc + key);
            }       
            else if (key.Equals(key_rientro) && idPianoRata != null)
            {
                parameters.Add("key", "web:" + idPianoRata + key);
            }

            // No key could be built, for example the detail without a document number, so it
            // reports done at once with the key as sender and makes no network call;
            // CompleteDelete still counts this entry.
            if (parameters.Count == 0)
            {
                complete(key, null);
                return;
            }

            // The response is not examined, so the entry counts as deleted once the call returns,
            // whatever its outcome.
            await Connector.Instance.DeleteRequestAsync<ResponsePianoDiRientro>(
                parameters,
                "gestione webv2/util/deleteKey",
                MicroservicesNames.TRACKING, TypeRequest.ManualShowAlertWithStatus, 1000, false);

            SessionManager.Instance.listaStatiForniture = null;
            
            if (complete != null)
            {
                complete(key, null);
            }
        }

        /// <summary>
        /// Loads the repayment plan for idPianoRata from PAG with canale M, the user's evvanixId
        /// and cache=true. complete receives the ResponsePianoDiRientro; error receives nulls on a
        /// null, wrong-type or unsuccessful response.
        /// </summary>
        public void PianoDiRientro(String idPianoRata, EventHandler complete, EventHandler error)
        {
            this.InternalPianoDiRientro(idPianoRata, complete, error).ContinueWith(task => { });
        }

        async System.Threading.Tasks.Task InternalPianoDiRientro(String idPianoRata, EventHandler complete, EventHandler error)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("idPianoRata", idPianoRata);
            parameters.Add("canale", "M");
            parameters.Add("idUtente",SessionManager.Instance.loginResponse.evvanixId);
            parameters.Add("cache", "true");

            BaseResponse response = await Connector.Instance.GetRequestAsync<ResponsePianoDiRientro>(
                parameters,
                "gestione webv1/sap/pianoDiRientro",
                MicroservicesNames.PAG, TypeRequest.ManualShowAlertWithStatus, 1000);

            if (response != null && response.Data is ResponsePianoDiRientro && response.IsResponseSuccess())
            {
                complete(response.Data as ResponsePianoDiRientro, null);
            }
            else
            {
                error(null, null);
            }
        }

        /// <summary>
        /// Selects which PAG list Fattura fetches: PAGATA posts to the paid endpoint and PAGABILE
        /// to the payable one.
        /// </summary>
        public enum FatturaStato
        {
            PAGATA, PAGABILE
        }

        public void Fattura(FatturaStato stato, EventHandler complete, EventHandler error)
        {
            this.InternalFatturaPagata(stato, complete, error).ContinueWith(task => { });
        }

        RequestFatture GeneraRequestFatture()
        {
            return new RequestFatture()
            {
                inputList = GetDataCoppiaFromDictionary(),
            };
        }

        /// <summary>
        /// Posts the business-partner/account pairs and passes the ResponseFatture to complete. Any
        /// exception is logged and turned into an error callback, including one thrown by complete
        /// itself.
        /// </summary>
        async System.Threading.Tasks.Task InternalFatturaPagata(FatturaStato stato, EventHandler complete, EventHandler error)
        {
            try
            {
                var endpoint = stato == FatturaStato.PAGATA ? "gestione webv1/sap/pagate" : "gestione webv1/sap/pagabili";
                BaseResponse response = await Connector.Instance.PostRequestAsync<ResponseFatture>(endpoint,
                GeneraRequestFatture(),
                MicroservicesNames.PAG, TypeRequest.ManualShowAlertWithStatus, 5000);

                if (response != null && response.IsResponseSuccess() && response.Data != null && response.Data is ResponseFatture)
                {
                    ResponseFatture risultato = response.Data as ResponseFatture;
                    complete(risultato, null);
                }
                else
                {
                    error(null, null);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
                error(null, null);
            }
        }

        /// <summary>
        /// Fails at once without a request when the contract account or the session's business
        /// partner is empty, sending the non-blocking no-account message for fiber or non-fiber.
        /// The single "|" evaluates both plain booleans.
        /// </summary>
        public void ArchivioBollette(string contoContrattuale, Boolean isfibra, EventHandler complete, EventHandler error)
        {
            Boolean emptyBP = string.IsNullOrEmpty(NewLoyalty.Managers.SessionManager.Instance.businessPartner);
            if (string.IsNullOrEmpty(contoContrattuale) | emptyBP)
            {
                error(ErrorModel.MSG_ARCHIVIO_BOLLETTA_SENZA_CONTRACT_ACCOUNT(isfibra), null); // non bloccante
            }
            else
            {
                InternalArchivioBollette(contoContrattuale, isfibra, complete, error).ContinueWith(task => { });
            }
        }

        /// <summary>
        /// Fetches the archive for every account of the user and then reports only on
        /// contoContrattuale. Every path ends in exactly one complete or error call, and error
        /// always carries a display message.
        /// </summary>
        async System.Threading.Tasks.Task InternalArchivioBollette(string contoContrattuale, Boolean isfibra, EventHandler complete, EventHandler error)
        {
            try
            {
                var risultato = await Connector.Instance.PostRequestAsync<ResponseArchivioBolletta>(
                "gestione webv1/sap/archivioBollette",
                GeneraRequestArchivioBolletta(),
                MicroservicesNames.PAG, TypeRequest.ManualShowAlertWithStatus, 1000);


                if (risultato != null && risultato.IsResponseSuccess() && risultato.Data != null && risultato.Data is ResponseArchivioBolletta)
                {
                    ResponseArchivioBolletta archivioBollette = risultato.Data as ResponseArchivioBolletta;
                    // Copies the envelope's externalSystem and Status onto the payload, so the
                    // status handling below and the caller read them from the same object.
                    archivioBollette.externalSystem = risultato.externalSystem;
                    archivioBollette.Status = risultato.Status;

                    if (archivioBollette.results != null && archivioBollette.results.Count > 0)
                    {
                        // The first result whose account is a substring of contoContrattuale
                        // decides the outcome: any invoices send the whole archive to complete,
                        // and none send the no-bills message. Results for other accounts are
                        // skipped.
                        foreach (Result ris in archivioBollette.results)
                        {
                            if (contoContrattuale != null && contoContrattuale.Contains(ris.contoContrattuale))
                            {
                                if (ris.fatture != null && ris.fatture.Count > 0)
                                {
                                    complete(archivioBollette, null);
                                    return;
                                }else
                                {
                                    error(ErrorModel.DESC_NESSUN_RISULTATO_BOLLETTE(isfibra), null); //non bloccante
                                    return;
                                }
                            }
                        }
                    }

                    // No matching result was found. Code "001" is rewritten to "000 - 003" with
                    // the no-bills text, or to "005" with the wrong-account text when an
                    // externalSystem description contains "ContoContrattuale: " followed by this
                    // account. The resulting description goes to error.
                    if (archivioBollette.Status != null && archivioBollette.Status.code != null && archivioBollette.Status.code == "001")
                    {
                        archivioBollette.Status.description = ErrorModel.DESC_NESSUN_RISULTATO_BOLLETTE(isfibra);
                        archivioBollette.Status.code = "000 - 003";

                        if (archivioBollette.externalSystem != null && archivioBollette.externalSystem.Any())
                        {
                            foreach (var ex in archivioBollette.externalSystem)
                            {
                                if (ex.descrizione != null && ex.descrizione.Contains("ContoContrattuale: " + contoContrattuale))
                                {
                                    archivioBollette.Status.code = "005";
                                    archivioBollette.Status.description = ErrorModel.MSG_ARCHIVIO_BOLLETTA_CONTRACT_ACCOUNT_ERRATO(isfibra);
                                    break;
                                }
                            }
                        }
                        error(archivioBollette.Status.description, null);
                        return;
                    }
                    else if (risultato.Status.code != null && "000 - 003".ToLower().Contains(risultato.Status.code.ToLower()))
                    {
                        error(ErrorModel.DESC_NESSUN_RISULTATO_BOLLETTE(isfibra), null); //non bloccante
                        return;
                    }
                    else // se da errore va comunque avanti
                    {
                        error(ErrorModel.ErrorServiziNonDisponibileRiprovare().descr, null); //non bloccante
                        return;
                    }
                }else
                {
                    // Failed or unparsable response: the same substring test gives the no-bills
                    // text, any other non-null code goes to DISSERVICE_SAP_ARCHIVIO_BOLLETTE with
                    // that code, and a missing response, status or code falls through to the
                    // generic text.
                    if (risultato != null && risultato.Status != null)
                    {
                        if (risultato.Status.code != null && "000 - 003".ToLower().Contains(risultato.Status.code.ToLower()))
                        {
                            error(ErrorModel.DESC_NESSUN_RISULTATO_BOLLETTE(isfibra), null); //non bloccante
                            return;
                        }
                        else if (risultato.Status.code != null)
                        {
                            error(ErrorModel.DISSERVICE_SAP_ARCHIVIO_BOLLETTE(risultato.Status.code), null); //non bloccante
                            return;
                        }
                    }
                    error(ErrorModel.ErrorServiziNonDisponibileRiprovare().descr, null); //non bloccante
                    return;
                }
            }
            catch (Exception e)
            {
                // Exceptions, including ones thrown by the callbacks above, end in the generic
                // error text.
                Logger.Log(e);
                error(ErrorModel.ErrorGeneric().descr, null); //non bloccante
            }
        }

        /// <summary>
        /// Fetches one invoice's detail by document number. complete receives the
        /// ResponseDettaglioFattura as sender, and error receives nulls. GetTopBollette sends the
        /// same parameters inline.
        /// </summary>
        public void DettaglioFattura(String numeroDocumento, EventHandler complete, EventHandler error)
        {
            this.InternalDettaglioFattura(numeroDocumento, complete, error).ContinueWith(task => { });
        }

        async System.Threading.Tasks.Task InternalDettaglioFattura(String numeroDocumento, EventHandler complete, EventHandler error)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("numeroDocumento", numeroDocumento);
            parameters.Add("canale", "M");
            parameters.Add("idUtente",SessionManager.Instance.loginResponse.evvanixId);
            parameters.Add("cache", "true");

            BaseResponse response = await Connector.Instance.GetRequestAsync<ResponseDettaglioFattura>(
                parameters,
                "gestione webv1/sap/dettaglioFattura",
                MicroservicesNames.PAG, TypeRequest.ManualShowAlertWithStatus, 1000);

            if (response != null && response.Data is ResponseDettaglioFattura && response.IsResponseSuccess())
            {
                complete(response.Data, null);
            }
            else
            {
                error(null, null);
            }
        }

        /// <summary>
        /// Static chart cache shared by all instances, keyed by supply code concatenated with the
        /// session username; code "A1" and user "u" give "A1u". In this class only ResetCache
        /// empties it and sets it to null.
        /// </summary>
        public static Dictionary<string,GraphResponse> ResultGraficoImporti { get; internal set; }

        public static void ResetCache()
        {
            if(ResultGraficoImporti != null)
            {
                ResultGraficoImporti.Clear();
            }
            ResultGraficoImporti = null;
        }

        /// <summary>
        /// When an entry exists for this supply and user, complete is called synchronously before
        /// the method returns; otherwise the fetch runs in the background. The dictionary is
        /// created lazily here, so the first call after ResetCache starts empty.
        /// </summary>
        public void GraficoImporti(string codiceFornitura, EventHandler complete, EventHandler error)
        {
            if (ResultGraficoImporti == null)
            {
                ResultGraficoImporti = new Dictionary<string, GraphResponse>() ;
            } 

            GraphResponse risultato = null;

            if (ResultGraficoImporti.Count > 0 && ResultGraficoImporti.ContainsKey(codiceFornitura + SessionManager.Instance.Username))
            {
                ResultGraficoImporti.TryGetValue(codiceFornitura + SessionManager.Instance.Username, out risultato);
            }

            if (risultato != null)
            {
                Logger.Log("****** recovery cache grafico *****");
                complete(risultato, null);
            }else
            {
                this.InternalGraficoImporti(codiceFornitura, complete, error).ContinueWith(task => { });
            }
        }

        /// <summary>
        /// Posts idAccount to UTILITY v1/invoices, sorts the invoices by dateTimeCicloStart and
        /// keeps the latest six: for 9 invoices, indexStart is 3 and items 3 to 8 stay. Only a
        /// non-empty result is cached, so an empty one reaches complete and is fetched again on the
        /// next call.
        /// </summary>
        async System.Threading.Tasks.Task InternalGraficoImporti(string codFornitura, EventHandler complete, EventHandler error)
        {
            try
            {
                GraphResponse risultato = null;

                GraphRequest request = new GraphRequest()
                {
                    Content = new GraphRequest.DataContent()
                    {
                        idAccount = codFornitura
                    }
                };

                BaseResponse response = await Connector.Instance.PostRequestAsync<GraphResponse>("v1/invoices",
                    request,
                    MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 5000);

                if (response != null && response.IsResponseSuccess() && response.Data != null && response.Data is GraphResponse)
                {
                    risultato = response.Data as GraphResponse;
                    if (risultato.fatture != null && risultato.fatture.Any())
                    {
                        risultato.fatture = risultato.fatture.OrderBy(x => x.dateTimeCicloStart).ToList();
                        if (risultato.fatture.Count >= 6) /* 6 per x2 del grafico metto un limite di 6 elementi */
                        {
                            int indexStart = risultato.fatture.Count - 6;
                            risultato.fatture = risultato.fatture.GetRange(indexStart, 6);
                        }

                        // Dictionary.Add throws on an existing key; in that case the catch reports
                        // error and complete is not called.
                        ResultGraficoImporti.Add(codFornitura + SessionManager.Instance.Username, risultato);
                    }

                    complete(risultato, null);
                }
                else
                {
                    error(null, null);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
                error(null, null);
            }
        }

        /// <summary>
        /// Reloads the supply-status list. The session copy is cleared first, so a failed or
        /// skipped call leaves it null instead of keeping the old value.
        /// </summary>
        public void StatoForniture(EventHandler complete, EventHandler error)
        {
            this.InternalStatoForniture(complete, error).ContinueWith(task => { });
        }

        async System.Threading.Tasks.Task InternalStatoForniture(EventHandler complete, EventHandler error)
        {
            try
            {

                SessionManager.Instance.responseStatoFornitura = null;
                // With no contract accounts in the session, no request is made and error is
                // called.
                if (SessionManager.Instance.ListaContiContrattuali!= null && SessionManager.Instance.ListaContiContrattuali.Any())
                {
                    RequestStatoFornitura req = new RequestStatoFornitura();
                    req.numeroMassimo = 100;
                    req.tipologia = String.Empty;
                    req.inputList = GetDataCoppiaFromDictionary();

                    BaseResponse response = await Connector.Instance.PostRequestAsync<ResponseStatoFornitura>(
                        "gestione webv1/sap/statoFornitura",
                        req,
                        MicroservicesNames.PAG,
                        TypeRequest.ManualShowAlertWithStatus, 1000);

                    // Here any payload of the right type counts as success; IsResponseSuccess is
                    // not consulted.
                    if (response != null && response.Data != null && response.Data is ResponseStatoFornitura)
                    {
                        SessionManager.Instance.responseStatoFornitura = response.Data as ResponseStatoFornitura;
                        complete(response.Data, null);
                    }
                    else
                    {
                        error(null, null);
                    }
                }else
                {
                    error(null, null);
                }

            }
            catch (Exception e)
            {
                Logger.Log(e);
                error(null, null);
            }
        }

        /// <summary>
        /// numeroMassimoX2 is fixed at 24, and inputList is rebuilt from the session on each call.
        /// </summary>
        RequestArchivioBolletta GeneraRequestArchivioBolletta()
        {
            return new RequestArchivioBolletta()
            {
                numeroMassimoX2 = 24,
                inputList = GetDataCoppiaFromDictionary()
            };
        }

        /// <summary>
        /// Builds the top-bills response for one contract account. Accounts enabled in
        /// listaStatiForniture use the full archive; others use the payable invoices reshaped into
        /// archive results. Both go through BolletteHelper.ConvertiBolletteInTopBills with a flag
        /// that tells which source was used. The method returns BaseResponse.DefaultResponse() when
        /// the session has no contract accounts or when the final data is not a
        /// TopBolletteResponse, for example after a failed archive call.
        /// </summary>
        public async System.Threading.Tasks.Task<BaseResponse> GetTopBollette(string contoContrattuale, string numeroFornitura, string commodity)
        {
            if (SessionManager.Instance.ListaContiContrattuali != null && SessionManager.Instance.ListaContiContrattuali.Any())
            {
                Boolean abilitaArchisio = false;
                if (SessionManager.Instance.listaStatiForniture != null && contoContrattuale != null)
                {
                    // A null map, a null account or a missing key leaves abilitaArchisio false,
                    // which selects the payable list.
                    SessionManager.Instance.listaStatiForniture.TryGetValue(contoContrattuale, out abilitaArchisio);
                }
                
                BaseResponse risposta;
                if (abilitaArchisio)
                {
                    risposta = await Connector.Instance.PostRequestAsync<ResponseArchivioBolletta>(
                "gestione webv1/sap/archivioBollette",
                GeneraRequestArchivioBolletta(),
                MicroservicesNames.PAG, TypeRequest.ManualShowAlertWithStatus, 5000);

                    if (risposta != null && risposta.IsResponseSuccess() && risposta.Data != null && risposta.Data is ResponseArchivioBolletta)
                    {
                        ResponseArchivioBolletta risultato = risposta.Data as ResponseArchivioBolletta;
                        risposta = BolletteHelper.ConvertiBolletteInTopBills(risultato, contoContrattuale, numeroFornitura, commodity, true);
                    }
                }
                else
                {

                    var endpoint = "gestione webv1/sap/pagabili";
                    risposta = await Connector.Instance.PostRequestAsync<ResponseFatture>(endpoint,
                    GeneraRequestFatture(),
                    MicroservicesNames.PAG, TypeRequest.ManualShowAlertWithStatus, 5000);

                    if (risposta != null && risposta.IsResponseSuccess() && risposta.Data != null && risposta.Data is ResponseFatture)
                    {
                        ResponseArchivioBolletta archivioBollette = new ResponseArchivioBolletta();
                        ResponseFatture statoConti = risposta.Data as ResponseFatture;

                        // Each SAP account status becomes a Result holding its payable invoices.
                        // With no statuses, results stays null and is still passed to the
                        // converter.
                        if (statoConti.statoContiSap != null && statoConti.statoContiSap.Count > 0)
                        {
                            archivioBollette.results = new List<Result>();
                            foreach (var stato in statoConti.statoContiSap)
                            {
                                Result r = new Result();
                                r.contoContrattuale = stato.contoContrattuale;
                                r.fatture = stato.fatturePagabili;
                                archivioBollette.results.Add(r);
                            }
                        }

                        risposta = BolletteHelper.ConvertiBolletteInTopBills(archivioBollette, contoContrattuale, numeroFornitura, commodity, false);
                    }
                }

                if (risposta != null && risposta.Data is  NewLoyalty.Bollette.TopBollette.Model.TopBolletteResponse)
                {
                    var risultato = risposta.Data as NewLoyalty.Bollette.TopBollette.Model.TopBolletteResponse;
                    // Only the first top bill gets a detail lookup, and only when tipoDocumento is
                    // not "R".
                    if(risultato .listTopBill != null 
                            && risultato .listTopBill.Count > 0
                            && risultato.listTopBill[0].tipoDocumento != "R") 
                    {
                        /* servizio dettaglio solo per i non rata */
                        Dictionary<string, string> parameters = new Dictionary<string, string>();

                        parameters.Add("numeroDocumento", risultato.listTopBill[0].numeroDocumento);
                        parameters.Add("canale", "M");
                        parameters.Add("idUtente", SessionManager.Instance.loginResponse.evvanixId);
                        parameters.Add("cache", "true");

                        BaseResponse response = await Connector.Instance.GetRequestAsync<ResponseDettaglioFattura>(
                            parameters,
                            "gestione webv1/sap/dettaglioFattura",
                            MicroservicesNames.PAG, TypeRequest.ManualShowAlertWithStatus, 1000);

                        if (response != null && response.Data is ResponseDettaglioFattura && response.IsResponseSuccess())
                        {
                            // Once the detail call succeeds, the title is "-" unless a period
                            // label can be built; type "S" gets "Ricevuta " before the label. A
                            // failed detail call leaves the title set by the converter.
                            risultato.listTopBill[0].title = "-";
                            String periodoRiferimento = (response.Data as ResponseDettaglioFattura).dettaglioFattura?.CalcolaPeriodoRiferimento();
                            
                            if (!string.IsNullOrEmpty(periodoRiferimento))
                            {
                                risultato.listTopBill[0].title = risultato.listTopBill[0].tipoDocumento.Equals("S") ?
                                    "Ricevuta "+ periodoRiferimento : periodoRiferimento;
                            }

                            risposta.Data = risultato;
                        }
                    }
                    return risposta;
                }
            }

            return BaseResponse.DefaultResponse();
        }
    }
}
