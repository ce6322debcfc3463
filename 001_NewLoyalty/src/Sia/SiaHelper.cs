/*
 * Turns SIA result codes into user-facing text and thank-you page models. Texts come from two
 * sources: error lists delivered with a response, searched by SearchMsg, and the outcome
 * dictionaries in the app configuration, read by GetTitleAndDescriptionForKOPage. Both replace a
 * <name> placeholder with the upper-cased first name from the session and, outside production,
 * append the code in brackets. CreateThankYouModelForResponse combines a payment-mode reply with
 * the feasibility response's error list to build the page that closes the SIA web view.
 */
using NewLoyalty.Dispositive.ModPagamento;
using NewLoyalty.Enumerators;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Rest;
using System;
using NewLoyalty.Models.Sia;
using System.Collections.Generic;

namespace NewLoyalty.Sia
{
    public static class SiaHelper
    {
        public const string PAGAOO = "00";
        public const string PAGA100 = "100";
        public const string PAGA110 = "110";
        public const string DOM120 = "120";
        public const string DOM130 = "130";
        public const string COD07 = "07";

        /// <summary>
        /// Finds the first entry whose codice equals codice exactly (case-sensitive) and splits its
        /// description into a title and a message. A null list, an empty code or no match returns
        /// the defaults. The result is in (title, message) order, while the parameters come as
        /// message and then title.
        /// </summary>
        public static Tuple<string, string>
                SearchMsg(List<Dispositive.ModPagamento.FattibilitaMMPResponse.CodiceErrore> codiceErrore, string codice,
                          string msgDefault, string titoloDefault)
        {
            // Production is detected from the service pointer constant, and only non-production
            // builds append the code to the text.
            var isProd = Constants.TYPE_SERVICE_POINTER.Equals(BasePointerService.Prod);

            if (codiceErrore != null && !string.IsNullOrEmpty(codice))
            {
                foreach (var errore in codiceErrore)
                {
                    if (errore.codice == codice)
                    {
                        var text = errore.descrizione;
                        var title = "";

                        // "||" is checked before "|" so that a double separator becomes one "&"
                        // instead of two. A description that already contains "&" is split the
                        // same way.
                        if (text.Contains("||"))
                        {
                            text = text.Replace("||", "&");
                        }
                        else if (text.Contains("|"))
                        {
                            text = text.Replace("|", "&");
                        }

                        var splitTestoTitolo = text.Split('&');
                        // Exactly two parts give a title and a text; any other count keeps the
                        // whole string, with "&" in place of the pipes, as text and leaves the
                        // title empty. For example, "Ciao <name>||Fatto" gives title "Ciao <name>"
                        // and text "Fatto", while "a|b|c" gives text "a&b&c" and no title.
                        if (splitTestoTitolo.Length == 2)
                        {
                            text = splitTestoTitolo[1];
                            title = splitTestoTitolo[0];
                        }

                        // With name "mario", "Ciao <name>" becomes "Ciao MARIO". A null first name
                        // makes Replace delete the placeholder, and with no personal data loaded
                        // the placeholder is left in place.
                        if (SessionManager.Instance.datiAnagraficiResponse != null)
                        {
                            text = text.Replace("<name>",
                                                SessionManager.Instance.datiAnagraficiResponse.name?.ToUpper());
                            title = title.Replace("<name>",
                                                  SessionManager.Instance.datiAnagraficiResponse.name?.ToUpper());
                        }

                        if (!isProd)
                        {
                            // Outside production, text "Fatto" with codice "100" becomes "Fatto
                            // [100]".
                            text += " [" + codice + "]";
                        }

                        return Tuple.Create(title, text);
                    }
                }
            }

            return Tuple.Create(titoloDefault, msgDefault);
        }


        /// <summary>
        /// Uses the same lookup and formatting as the overload above, for the CodiceCopy list with
        /// its Codice and Descrizione properties.
        /// </summary>
        public static Tuple<string, string>
                    SearchMsg(List<NewLoyalty.Models.Sia.CodiceCopy> codiceErrore, string codice,
                              string msgDefault, string titoloDefault)
        {
            var isProd = Constants.TYPE_SERVICE_POINTER.Equals(BasePointerService.Prod);

            if (codiceErrore != null && !string.IsNullOrEmpty(codice))
            {
                foreach (var errore in codiceErrore)
                {
                    if (errore.Codice == codice)
                    {
                        var text = errore.Descrizione;
                        var title = "";

                        if (text.Contains("||"))
                        {
                            text = text.Replace("||", "&");
                        }
                        else if (text.Contains("|"))
                        {
                            text = text.Replace("|", "&");
                        }

                        var splitTestoTitolo = text.Split('&');
                        if (splitTestoTitolo.Length == 2)
                        {
                            text = splitTestoTitolo[1];
                            title = splitTestoTitolo[0];
                        }

                        if (SessionManager.Instance.datiAnagraficiResponse != null)
                        {
                            text = text.Replace("<name>",
                                                SessionManager.Instance.datiAnagraficiResponse.name?.ToUpper());
                            title = title.Replace("<name>",
                                                  SessionManager.Instance.datiAnagraficiResponse.name?.ToUpper());
                        }

                        if (!isProd)
                        {
                            text += " [" + codice + "]";
                        }

                        return Tuple.Create(title, text);
                    }
                }
            }

            return Tuple.Create(titoloDefault, msgDefault);
        }

        /// <summary>
        /// Reads the KO title and message for a SIA outcome code from the configured payment or
        /// direct-debit dictionary. A null or empty code is treated as ERR_GENERICO_999, and an
        /// unknown code falls back to that entry. If the dictionary is missing, both strings stay
        /// empty.
        /// </summary>
        public static Tuple<string, string> GetTitleAndDescriptionForKOPage(string codice, bool isPayment)
        {
            EsitoSiaModel errore = null;

            var isProd = Constants.TYPE_SERVICE_POINTER.Equals(BasePointerService.Prod);

            codice = string.IsNullOrEmpty(codice) ? "ERR_GENERICO_999" : codice;

            var titleEsito = string.Empty;
            var msgEsito = string.Empty;

            var dictionaryEsito = isPayment ?
                SessionManager.Instance.AppConfig.app.CodificaEsitiSIAPagamento :
                SessionManager.Instance.AppConfig.app.CodificaEsitiSIADomiciliazione;

            if (dictionaryEsito != null && !string.IsNullOrEmpty(codice))
            {
                dictionaryEsito.TryGetValue(
                    codice,
                    out errore);

                if (errore == null)
                {
                    dictionaryEsito.TryGetValue("ERR_GENERICO_999", out errore);
                }

                // Title and message are only filled here, so the text depends on personal data
                // being loaded. Without it both stay empty, although outside production the
                // message still receives the code, for example " [ERR_GENERICO_999]".
                if (SessionManager.Instance.datiAnagraficiResponse != null)
                {
                    msgEsito = errore.descrizione.Replace("<name>",
                                                          SessionManager.Instance.datiAnagraficiResponse.name
                                                                        ?.ToUpper());
                    titleEsito = errore.titolo.Replace("<name>",
                                                       SessionManager.Instance.datiAnagraficiResponse.name
                                                                     ?.ToUpper());
                }

                if (!isProd)
                {
                    msgEsito += " [" + codice + "]";
                }
            }


            return Tuple.Create(titleEsito, msgEsito);
        }


        /// <summary>
        /// True only when the configured codiciErroriSIA list exists, the code is non-empty and the
        /// list contains the code.
        /// </summary>
        public static bool IsPayDomWrongCode(string codice)
        {
            var codici = SessionManager.Instance.AppConfig.app.codiciErroriSIA;
            return codici != null && !string.IsNullOrEmpty(codice) && codici.Contains(codice);
        }


        /// <summary>
        /// Fixed KO page used when no reply arrived: a generic title, a service-unavailable
        /// subtitle, a CHIUDI button and the SIA web view close event.
        /// </summary>
        public static ThankYouModel CreateThankModelForNullResponse()
        {
            var thankYouModel = new ThankYouModel();
            var title = "Servizio momentaneamente non disponibile";
            thankYouModel.CloseTypeEvent = CloseEventType.SIAWEBVIEW;
            thankYouModel.typeThankYouPage = TypeThankYouPage.KO_PAGE;
            thankYouModel.Title = "Attenzione";
            thankYouModel.SubTitle = title;
            thankYouModel.FirstButton = "CHIUDI";
            return thankYouModel;
        }


        /// <summary>
        /// Builds the closing page after a payment-mode reply. response and responseFattMMP must be
        /// non-null, and numeroOrdine must be non-null too when the status code is "0". The default
        /// subtitle carries the first name, or an empty name when personal data is missing.
        /// </summary>
        public static ThankYouModel CreateThankYouModelForResponse(PaymentModeResponse response, CardResponse.Card card,
                                                                   FattibilitaMMPResponse responseFattMMP,
                                                                   string numeroOrdine)
        {
            var nome = !string.IsNullOrEmpty(SessionManager.Instance.datiAnagraficiResponse?.name)
                ? SessionManager.Instance.datiAnagraficiResponse?.name
                : "";

            var thankYouModel = new ThankYouModel();

            var defaultTitle = "MODIFICA ADDEBITO SU CdC";
            var defaultSubTitle =
                    "Grazie <name>, hai scelto di pagare le tue bollette attraverso l'addebito diretto su carta di credito."
                            .Replace("<name>", nome);

            // A status code of "0" is the success case.
            if (response.Status != null && response.Status.code != null &&
                response.Status.code.ToUpper().Equals("0"))
            {
                thankYouModel.FirstButton = "FATTO";
                var codeNumber = string.Empty;
                // The lookup code comes from the order number and the session request type.
                // "DOMCC" orders give 1004 when TipoRichiestaDomiciliazione is "I" and 1005
                // otherwise, and "DOMPP" orders give 1014 or 1015 the same way. Any other order
                // leaves the code empty, so SearchMsg returns the defaults.
                if (numeroOrdine.Contains("DOMCC"))
                {
                    codeNumber = SessionManager.Instance.TipoRichiestaDomiciliazione.Equals("I") ? "1004" : "1005";
                }
                else if (numeroOrdine.Contains("DOMPP"))
                {
                    codeNumber = SessionManager.Instance.TipoRichiestaDomiciliazione.Equals("I") ? "1014" : "1015";
                }

                var result = SearchMsg(responseFattMMP.codiceErrore, codeNumber, defaultSubTitle, defaultTitle);
                (thankYouModel.Title, thankYouModel.SubTitle, thankYouModel.typeThankYouPage) = (result.Item1, result.Item2, TypeThankYouPage.OK_PAGE);
            }
            else
            {
                thankYouModel.FirstButton = "CHIUDI";
                // Otherwise the status description, or the default subtitle if it is empty,
                // becomes the fallback message, and Status.result is used as the lookup code; an
                // empty result again yields the defaults.
                var message = string.IsNullOrEmpty(response?.Status?.description)
                    ? defaultSubTitle
                    : response?.Status?.description;

                var result = SearchMsg(responseFattMMP.codiceErrore,
                                       string.IsNullOrEmpty(response?.Status?.result)
                                           ? string.Empty
                                           : response?.Status?.result, message, defaultTitle);

                (thankYouModel.Title, thankYouModel.SubTitle, thankYouModel.typeThankYouPage) = (result.Item1, result.Item2, TypeThankYouPage.OK_PAGE);
            }

            thankYouModel.CloseTypeEvent = CloseEventType.SIAWEBVIEW;

            return thankYouModel;
        }
    }


    /// <summary>
    /// Entry of the configured outcome dictionaries; titolo and descrizione may contain the
    /// &lt;name&gt; placeholder.
    /// </summary>
    public class EsitoSiaModel
    {
        public string titolo { get; set; }
        public string descrizione { get; set; }
    }
}
