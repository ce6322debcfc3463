/*
 * Turns server result codes into user-facing title and message pairs by looking them up in a list
 * of ErrorCodes, and supplies a fixed exit-confirmation model. SearchMsg splits a matched
 * description into title and body, puts in the session user's name, appends the code outside
 * production and fills multi-bill placeholders. Unmatched codes fall back to default texts.
 * GetMessageFromKey returns a raw description by key.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Models.Rest;
using NewLoyalty.Helper;
using NewLoyalty.Models.Alert;

namespace NewLoyalty.Managers.Dispositive
{
    public class SalesForceGestioneErrori
    {
        public const string titleDefault = "Attenzione";
        public const string msgDefaultSfdc = "Si è verificato un errore. Si prega di riprovare più tardi, grazie.";
        public const string msgTimeoutSfdc = "Non siamo riusciti a recuperare l’esito dell’operazione.Ti preghiamo di verificare più tardi!";

        /// <summary>
        /// Returns (title, message) from the first entry whose Codice equals cod. A null list goes
        /// straight to the fallback texts.
        /// </summary>
        public static Tuple<string,string> SearchMsg(string cod, List<ErrorCodes> listErrori)
        {
            if (listErrori != null)
            {
                foreach (var item in listErrori)
                {
                    if (item.Codice == cod)
                    {
						string desc = item.Descrizione;
						string title = string.Empty;
						// Turns the three separator forms into a single '&' before splitting. The
						// spaced form must be replaced first, or its spaces would stay around the
						// text. Example: "Ops || Riprova" becomes "Ops&Riprova", giving title
						// "Ops" and body "Riprova".
						desc = desc.Replace(" || ", "&");
						desc = desc.Replace("||", "&");
						desc = desc.Replace("|", "&");
						string[] splitted = desc.Split('&');
						// A title is set only when the split gives exactly two parts. With no
						// separator, or with more than two parts, the whole normalised text stays
						// as the body and the title stays empty. A literal '&' in the description
						// also counts as a separator.
						if (splitted.Length == 2)
						{
							desc = splitted[1];
							title = splitted[0];
						}
						if (SessionManager.Instance.datiAnagraficiResponse != null)
						{
							desc = desc.Replace("<name>", SessionManager.Instance.datiAnagraficiResponse.name);
							title = title.Replace("<name>", SessionManager.Instance.datiAnagraficiResponse.name);
						}
						// Outside production the code is appended for diagnosis, e.g. "Riprova
						// [INT_0000]". The title is left as it is.
						if(Constants.TYPE_SERVICE_POINTER != BasePointerService.Prod)
                        {
							desc = desc + " ["+cod+"]";
                        }

                        if (IsMultiBillCode(cod) && !string.IsNullOrEmpty(desc))
                        {
                            SessionManager.Instance.AppConfig.app.MultiBill.ReplacePlaceholder(ref desc);
                        }
                        
                        return Tuple.Create(title,desc);
                    }
                }
            }
            // For unmatched codes, INT_0000 gets the timeout text and every other code gets the
            // generic text, both under the default title.
            string fallbackMsg = (cod == "INT_0000") ? msgTimeoutSfdc : msgDefaultSfdc;
            if (Constants.TYPE_SERVICE_POINTER != BasePointerService.Prod)
            {
                fallbackMsg = fallbackMsg + " [" + cod + "]";
            }
            return Tuple.Create(titleDefault,fallbackMsg);
        }

        /// <summary>
        /// Unlike SearchMsg, returns the description unchanged. Returns null when no entry matches
        /// or the list is null. Entries with a null Codice are skipped.
        /// </summary>
        public static string GetMessageFromKey(string key,List<ErrorCodes> listErrori)
        {
            if (listErrori != null)
            {
                foreach (var item in listErrori)
                {
                    if (item.Codice != null && item.Codice.Equals(key))
                    {
                        return item.Descrizione;
                    }
                }
            }
            return null;
        }

        public static ConfermaModel ConfermaModel()
        {
            return new ConfermaModel()
            {
                Title = "Solo un attimo...",
                SubTitle = "Se annulli le modifiche perderai i dati non salvati. Confermi di voler uscire?",
                FirstButton = "Esci",
                SecondButton = "Annulla"
            };
        }

        /// <summary>
        /// True only for the four multi-bill success codes. Null gives false.
        /// </summary>
        private static bool IsMultiBillCode(string code_esito)
        {
            return code_esito != null && (code_esito.Equals(Constants.SFDC_CODE_OK_UPDATE_BW) ||
                    code_esito.Equals(Constants.SFDC_CODE_OK_DIS_MMP) ||
                        code_esito.Equals(Constants.SFDC_CODE_OK_UPDATE_MAD_MASTER) ||
                            code_esito.Equals(Constants.SFDC_CODE_OK_UPDATE_MMP));
        }
    }
}
