/*
 * Supports the registration screens with a name check, fixed alert models and one navigation
 * routine. ManagerNavigation reads the list of pending steps from the session's register request.
 * It moves the view to the first missing-data step after the current one, or to the merge page
 * when the current step is last. Every member is static and no state is kept between calls.
 */
using System;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.Managers;
using System.Text.RegularExpressions;
using NewLoyalty.Helper;

namespace NewLoyalty.Registration
{
    public class PresenterRegistrazione
    {
        public PresenterRegistrazione() { }

        /// <summary>
        /// A null or empty value fails at once; otherwise the regex must match and no double quote
        /// may appear anywhere. For example, "Mario Rossi" passes, "M" fails because one character
        /// must follow the letter, and "Mario!" fails because its final character is excluded.
        /// </summary>
        public static bool ValidName(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;

            // The pattern is unanchored at the start, so only a letter followed by at least one
            // non-excluded character at the end needs to match; the "+\-_" entries inside the class
            // exclude only those three characters, and double quotes are rejected separately.
            return Regex.Match(value, @"[a-zA-Z][^0123456789/\\#&*[\]<>!:£$&'§°ç~;$¶+\-_°§ç%&€()]{1,100}$").Success && !value.Contains("\"");
        }

		/// <summary>
		/// A single Ok button with the cancel button hidden, explaining why the phone number is
		/// requested.
		/// </summary>
		public static ConfermaModel ExitPageNumber()
		{
			return new ConfermaModel
			{
				Title = "A cosa serve il mio numero di telefono?",
				SubTitle = "Il numero di cellulare, una volta inserito e confermato, potrà essere associato solo a questo profilo. Lo potrai utilizzare come <b>username</b> in alternativa all’email di registrazione oppure per recuperare le credenziali di accesso in caso di <b>smarrimento</b> oppure <b>dimenticanza</b>. Per confermare il numero di cellulare riceverai un <b>SMS PIN</b> da inserire per completare il tuo profilo.",
				FirstButton = "Ok",
				ShowCancelButton = false,
				CloseOnResult = false
			};
		}
        /// <summary>
        /// exit completa profilo Weblogic
        /// </summary>
        /// <returns>Alert Model info</returns>
        public static ConfermaModel ExitPageDatiMancanti(string from = "dalla registrazione")
        {
            // from is inserted into the sentence after "Se esci", so callers must pass a phrase
            // that reads correctly there; the default suits the registration flow.
            return new ConfermaModel
            {
                Title = "Solo un attimo...",
                SubTitle = $"Se esci {from}, i tuoi dati non verranno salvati. Confermi di voler uscire?",
                FirstButton = "Esci",
                SecondButton = "Annulla"
            };
        }

        /// <summary>
        /// Not the matching nome cognome.
        /// </summary>
        /// <returns>The matching nome cognome.</returns>
        public static ConfermaModel NotMatchingNomeCognome()
        {
			// Same title and single Chiudi button as NotMatchingLastLetter; only the subtitle
			// differs, reporting a tax code that does not fit the entered name.
			return new ConfermaModel
			{
				Title = "C'è qualcosa che non va!",
				SubTitle = "Il codice fiscale non risulta coerente con il nominativo inserito precedentemente.",
				FirstButton = "Chiudi",
				ShowCancelButton = false,
				CloseOnResult = false
			};
        }

		public static ConfermaModel NotMatchingLastLetter()
		{
			return new ConfermaModel
			{
				Title = "C'è qualcosa che non va!",
                SubTitle = "Il codice fiscale non risulta valido. \nRicontrolla i dati e digitalo correttamente.",
				FirstButton = "Chiudi",
				ShowCancelButton = false,
				CloseOnResult = false
			};
		}

        /// <summary>
        /// Managers the navigation.
        /// </summary>
        /// <param name="view">View.</param>
        /// <param name="from">From.</param>
        public static void ManagerNavigation(ICheckMissingDate view, StatiLegacy from)
        {
            

            // Runs only in CompletaDatiMancanti mode. A null Content makes the first test false,
            // while a null list passes the Count test (null != 0 is true) and is caught by the
            // return below.
            if (SessionManager.Instance.RegisterRequest.Content?.tipoRegitrazione == TipoRegitrazione.CompletaDatiMancanti && SessionManager.Instance.RegisterRequest.Content?.list?.Count != 0)
            {
                var inList = false;
                var list = SessionManager.Instance.RegisterRequest.Content?.list;
                if (list == null) return;
                // Trace with list [Nome, CodFisc, Email] and from = Nome: the first pass sets
                // inList, the second reaches CodFisc and calls GoToCodiceFiscale. If from is
                // absent and not last, nothing is called.
                foreach (var pageList in list)
                {
                    if (pageList == from)
                    {
                        inList = true;

                    }
                    // inList stays true once from is seen, so every later entry is checked;
                    // entries with other StatiLegacy values are passed over.
                    if (inList)
                    {
                        // The pageList != from test stops the pass that sets inList from
                        // navigating back to the current page.
                        if (pageList != from && pageList == StatiLegacy.CodFisc)
                        {

                            view.GoToCodiceFiscale();
                            break;
						}
						else if (pageList != from && pageList == StatiLegacy.Email)
						{
							view.GoToEmail();
							break;
						}
						else if (pageList != from && pageList == StatiLegacy.Nome)
						{
							view.GoToNomeCognome();
							break;
						}
						else if (pageList != from && pageList == StatiLegacy.PhoneNumber)
						{
							view.GoToNumeroDiCellulare();
							break;
						}
					}

					// This runs on every pass, even before from is reached, so with from = Email
					// in [Nome, CodFisc, Email] the first pass already calls GoToMerge.
					var array = list.ToArray();
                    var step = array[list.Count - 1];

                    if (step == from)
                    {
                        view.GoToMerge(UrlKeys.GetUrlMerge);
						break;
					}
                }
            }
        }
    }
}
