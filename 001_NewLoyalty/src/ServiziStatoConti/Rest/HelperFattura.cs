/*
 * Turns invoice and repayment-instalment records into display-ready Bolletta objects, each with a
 * payment state, text and colour. GetBollettaFromFattura copies and normalises a Fattura's fields
 * and counts the instalments of the same plan. It then calls SetDescAndColorPay, which maps the
 * status string to a StatiPagamentoBollette value; SetDescAndColorPayPianoDiRientro does the same
 * for a SapRate using StatiPagamentoPDR. In both, the name of the computed state is the key into
 * an app-config dictionary held by SessionManager, and that entry's text and colour replace the
 * local ones. Other helpers decode document types, filter payable invoices, list emission years
 * and build a short summary list from graph invoices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NewLoyalty.Managers;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Helper.Boot;
using static NewLoyalty.Models.AppConfig;
using static NewLoyalty.Graph.GraphResponse;
using System.Globalization;
using NewLoyalty.Helper;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.ServiziStatoConti.Rest
{
    public class HelperFattura
    {
		/// <summary>
		/// Computed invoice payment states. Their names, via ToString, are the keys looked up in
		/// CodificaStatiPagamentoBollette, so renaming a member changes which config entry applies.
		/// EMPTY means no mapped state and makes the config lookup be skipped.
		/// </summary>
		enum StatiPagamentoBollette
		{
			EMPTY = 9999,					
			NULLA_PAGARE = 1001,			
			DA_PAGARE = 1002,            
			PAGATA = 1003,             
			ADDEBITATA_BOLLETTA = 1004,             
			IN_ADDEBITO_BOLLETTA = 1005,            
			IN_PAGAMENTO = 1006,            
			ANNULLATA = 1007,             
			ADDEBITATA_CC = 1008,            
			ADDEBITATA_CDC = 1009,              
			ADDEBITO_IN_VERIFICA = 1010,  
			ACCREDITATA_CDC = 1011,             
			ACCREDITATA_CC = 1012,             
			DA_ACCREDITARE = 1013,             
			ACCREDITATA = 1014,             
			NON_PAGABILE = 1015,             
			RATEIZZATA = 1016,            
			IN_VERIFICA = 1017,            
			NON_DISPONIBILE=1018
		}

		/// <summary>
		/// Instalment counterpart of the states above, looked up by name in
		/// CodificaStatiPagamentoPDR; EMPTY likewise skips the config lookup.
		/// </summary>
		enum StatiPagamentoPDR
		{
			EMPTY = 9999,
			RATA_PAGATA = 2001,
			DA_PAGARE = 2002,
			PAGATA = 2003,
			ADDEBITATA_BOLLETTA = 2004,
			IN_ADDEBITO_BOLLETTA = 2005,
			IN_PAGAMENTO = 2006
		}

		

		/// <summary>
		/// Returns a readable description of a document-type code, matched upper-cased. When the
		/// app config carries codificaTipologieDocumento, only that dictionary is consulted, so a
		/// code missing from it yields "In verifica" even if DecodificaLocale knows it. The local
		/// table is used only when the dictionary is null, and null, empty or unmatched codes all
		/// give "In verifica".
		/// </summary>
		public static string GetDescriptionFattura(string code)
        {
			if (!string.IsNullOrEmpty(code))
            {
				code = code.ToUpper();
				string descCodeString=string.Empty;

				if (SessionManager.Instance.AppConfig.app.codificaTipologieDocumento != null)
                {
					SessionManager.Instance.AppConfig.app.codificaTipologieDocumento.TryGetValue(code, out descCodeString);
                }
				else
                {
					descCodeString = HelperFattura.DecodificaLocale(code);
                }

				if (!string.IsNullOrEmpty(descCodeString))
					return descCodeString;
				
				return "In verifica";
            }

			return "In verifica";

        }

		/// <summary>
		/// Built-in fallback table for document-type codes, matched case-insensitively. Unknown
		/// codes return an empty string, which GetDescriptionFattura turns into "In verifica";
		/// several known codes map to "Dato non disponibile".
		/// </summary>
		static string DecodificaLocale(string code)
        {
			switch (code.ToUpper())
            {
				case "FR":
				case "MF":
					return "Fattura di ricostruzione consumi";
				   
				case "A":
					return "Fattura contenente calcoli di rettifica";
				case "AA":
					return "Fattura di acconto contenente calcoli di rettifica su periodi precedenti";
				case "AC":
					return "Fattura di conguaglio contenente calcoli di rettifica su periodi precedenti";
				case "AI":
					return "Fattura contenente calcoli di rettifica di sola Iva";
				case "AP":
					return  "Dato non disponibile";
				case "C":
					return "Fattura di rettifica";
				case "CA":
				case "CC":
					return "Fattura di acconto contenente calcoli di rettifica";
				case "CI":
					return "Fattura di rettifica di sola Iva";
				case "CP":
				case "FC":
					return "Dato non disponibile";
				case "M":
					return  "Fattura normale di ciclo";
				case "MA":
					return "Fattura di acconto";
				case "MC":
					return "Fattura di conguaglio";
				case "MI":
					return "Fattura di sola Iva";
				case "MP":
					return "Dato non disponibile";
				case "S":
					return "Fattura di storno";
				case "SA":
					return "Fattura di storno di una precedente fattura di acconto";
				case "SC":
					return "Fattura di storno di una precedente fattura di conguaglio";
				case "SI":
					return "Fattura di storno della sola quota Iva";
				case "SP":
					return "Dato non disponibile";

				default:
					return string.Empty;
			}
        }
       
		/// <summary>
		/// Works out a repayment-plan instalment's payment state. The checks run in order and a
		/// later match overrides an earlier one, except for an instalment already marked as paid.
		/// </summary>
		public static DettaglioStatoPagamento SetDescAndColorPayPianoDiRientro(SapRate sapRate)
        {
			DettaglioStatoPagamento mDetPag = new DettaglioStatoPagamento();

			// The default text is the instalment's own Note shown in grey, which is kept when no
			// rule below matches.
			string descPay = sapRate.Note;
			string colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_GRIGIO;
			HelperFattura.StatiPagamentoPDR StatoPagamentoCalcolato = HelperFattura.StatiPagamentoPDR.EMPTY;

			try
			{
				double importoRK = 0;
				// An unparsable or null residual leaves importoRK at 0, so it is treated as
				// settled. Parsing follows the current culture's separators.
				double.TryParse(sapRate.Importoresiduo, out importoRK);

				if (importoRK > 0 && sapRate != null && sapRate.Note == "rata già pagata")
				{
					StatoPagamentoCalcolato = HelperFattura.StatiPagamentoPDR.RATA_PAGATA;
					descPay = "Rata già pagata";
					colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
				}
				// Something still owed plus a payment form id means the instalment is to be paid,
				// shown in red.
				if (importoRK > 0 && StatoPagamentoCalcolato != HelperFattura.StatiPagamentoPDR.RATA_PAGATA && !string.IsNullOrEmpty(sapRate.Idmodulodipagamentorata))
				{
					StatoPagamentoCalcolato = HelperFattura.StatiPagamentoPDR.DA_PAGARE;
					descPay = "Da pagare";
					colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_ROSSO;
				}
				// A zero residual counts as paid when a payment form id exists and as charged on
				// the bill when it does not. E.g. Importoresiduo "0" with Idmodulodipagamentorata
				// "123" gives PAGATA in green.
				if (importoRK == 0 && !string.IsNullOrEmpty(sapRate.Idmodulodipagamentorata))
				{
					StatoPagamentoCalcolato = HelperFattura.StatiPagamentoPDR.PAGATA;
					descPay = "Pagata";
					colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
				}
				if (importoRK == 0 && string.IsNullOrEmpty(sapRate.Idmodulodipagamentorata))
				{
					StatoPagamentoCalcolato = HelperFattura.StatiPagamentoPDR.ADDEBITATA_BOLLETTA;
					descPay = "Addebitata in bolletta";
					colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
				}
				// Because of Math.Abs, a negative residual with no payment form id also lands here
				// in orange. A negative residual with an id matches no rule and keeps the grey
				// Note.
				if (Math.Abs(importoRK) > 0 && StatoPagamentoCalcolato != HelperFattura.StatiPagamentoPDR.RATA_PAGATA && string.IsNullOrEmpty(sapRate.Idmodulodipagamentorata))
				{
					StatoPagamentoCalcolato = HelperFattura.StatiPagamentoPDR.IN_ADDEBITO_BOLLETTA;
					descPay = "In addebito su bolletta";
					colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_ARANCIO;
				}
				// Checked last, so it overrides the states above. The Note comparison is
				// case-insensitive here but exact in the first rule, and a null Note throws here
				// and lands in the catch.
				if (sapRate.Note.ToLower() == "rata pagabile" && sapRate.Evidenzadimostratopagamento == "D" && sapRate.Bloccoalsollecitoattivo == "N")
				{
					StatoPagamentoCalcolato = HelperFattura.StatiPagamentoPDR.IN_PAGAMENTO;
					descPay = "In pagamento";
					colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_ARANCIO;
				}
			}
			catch
            {
				// Only the text and colour are reset. StatoPagamentoCalcolato keeps any state set
				// before the failure, and that state still drives the config lookup below.
				descPay = sapRate.Note;
				colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_GRIGIO;
				Logger.Log("Errore SetDescAndColorPayPianoDiRientro");
            }

			DettaglioStatoPagamento statoPag = null;

			// With a config dictionary and a computed state, the enum name (e.g. "DA_PAGARE") is
			// the key. The entry is copied only when both its text and colour are non-empty, and
			// this branch never uses the local descPay/colorPay, even when the key is missing.
			if (SessionManager.Instance.AppConfig.app.CodificaStatiPagamentoPDR != null && StatoPagamentoCalcolato != HelperFattura.StatiPagamentoPDR.EMPTY)
			{
				SessionManager.Instance.AppConfig.app.CodificaStatiPagamentoPDR.TryGetValue(StatoPagamentoCalcolato.ToString(), out statoPag);

				if(statoPag!=null && !string.IsNullOrEmpty(statoPag.statoPagamentoText) && !string.IsNullOrEmpty(statoPag.statoPagamentoTextColor))
                {
					mDetPag.statoPagamentoText = statoPag.statoPagamentoText;
					mDetPag.statoPagamentoTextColor = statoPag.statoPagamentoTextColor;
                }
			}
			else
            {
				mDetPag.statoPagamentoText = descPay;
				mDetPag.statoPagamentoTextColor = colorPay;
            }

			return mDetPag;
        }

		/// <summary>
		/// Recognises zero only by exact spelling from a fixed set covering dot and comma decimals.
		/// Anything else, such as "0.000", " 0" or "-0", returns false, as does null.
		/// </summary>
		public static bool IsEqualToZero(string importo)
        {
			if (importo == null)
				return false;

			return importo=="0" || importo=="0.0" || importo == "0.00" || importo == "0,0"
							|| importo == "0,00" || importo == "00,00" || importo == "00.00";
        }

		/// <summary>
		/// Sets bolletta.dettaglioStatoPagamento from fattura.Statopagabilita, matched upper-cased,
		/// and returns the same bolletta instance. A status or amount that fails to parse or
		/// dereference drops into the catch as NON_DISPONIBILE.
		/// </summary>
		public static Bollette.Model.Bolletta SetDescAndColorPay(Bolletta bolletta,Fattura fattura)
        {
			DettaglioStatoPagamento mDetPag = new DettaglioStatoPagamento();

			string descPay = string.Empty;
			string colorPay = string.Empty;

			HelperFattura.StatiPagamentoBollette StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.EMPTY;

			try
			{
				// Only the default branch sets this, so "Nulla da pagare" can replace only an
				// unrecognised or empty status.
				bool checkIfStatoPagabilitaIsNotPag = false;
				

				// A null Statopagabilita throws here and ends in the catch.
				switch (fattura.Statopagabilita.ToUpper())
				{
					case "DA PAGARE":
						StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.DA_PAGARE;
						descPay = "Da pagare";
						colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_ROSSO;
						break;
					case "PAGATA":

						// A paid status with a positive residual and Esistenzadimostratopagamento
						// "D" still counts as in payment. float.Parse follows the current culture
						// and throws on unparsable text, which sends the invoice to the catch.
						if (!string.IsNullOrEmpty(fattura.Importoresiduo) && float.Parse(fattura.Importoresiduo) > 0 && "D".Equals(fattura.Esistenzadimostratopagamento))
						{
							StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.IN_PAGAMENTO;
							descPay = "In pagamento";
							colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_ARANCIO;
							break;
						}

						StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.PAGATA;
						descPay = "Pagata";
						colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
						break;
					case "IN PAGAMENTO":
						StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.IN_PAGAMENTO;
						descPay = "In pagamento";
						colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_ARANCIO;
						break;
					case "RATA IN BOLLETTA":
						// A positive invoice amount means the instalment is still to be charged on
						// a bill; zero or negative means it has already been charged.
						if (!string.IsNullOrEmpty(fattura.Importofattura) && float.Parse(fattura.Importofattura) > 0)
						{
							StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.IN_ADDEBITO_BOLLETTA;
							descPay = "In addebito su bolletta";
							colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_ARANCIO;
							break;
						}
						StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.ADDEBITATA_BOLLETTA;
						descPay = "Addebitata in bolletta";
						colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
						break;
					case "STORNATA":
						StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.ANNULLATA;
						descPay = "Annullata";
						colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_GRIGIO;
						break;
					case "ADDEBITO SU CC":
						// BA and PO both map to C/C and CC maps to CdC. Any other Domiciliata
						// leaves the state EMPTY with empty text and colour, and a null one throws
						// into the catch.
						if (fattura.Domiciliata.Equals("BA"))
						{
							StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.ADDEBITATA_CC;
							descPay = "Addebitata su C/C";
							colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
							break;
						}
						else if (fattura.Domiciliata.Equals("CC"))
						{
							StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.ADDEBITATA_CDC;
							descPay = "Addebitata su CdC";
							colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
							break;
						}
						else if(fattura.Domiciliata.Equals("PO"))
                        {
							StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.ADDEBITATA_CC;
							descPay = "Addebitata su C/C";
							colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
						}

						break;
					case "ADDEBITO IN VERIFICA":
						StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.ADDEBITO_IN_VERIFICA;
						descPay = "Addebito in verifica";
						colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_ARANCIO;
						break;
					case "ACCREDITO SU CC":
						// Credits use the same mapping: CC goes to CdC, while BA and PO go to C/C.
						// Any other value leaves the state EMPTY with empty text.
						if (fattura.Domiciliata.Equals("CC"))
						{
							StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.ACCREDITATA_CDC;
							descPay = "Accreditata su CdC";
							colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
							break;
						}
						else if (fattura.Domiciliata.Equals("BA"))
						{
							StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.ACCREDITATA_CC;
							descPay = "Accreditata su C/C";
							colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
							break;
						}
						else if (fattura.Domiciliata.Equals("PO"))
						{
							StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.ACCREDITATA_CC;
							descPay = "Accreditata su C/C";
							colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
						}

						break;
					case "IN ATTESA DI RIACCREDITO/RIMBORSO":
						StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.DA_ACCREDITARE;
						descPay = "Da accreditare";
						colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_ARANCIO;
						break;
					case "RIACCREDITATA/RIMBORSATA":
						StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.ACCREDITATA;
						descPay = "Accreditata";
						colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
						break;
					case "NON PAGABILE ONLINE":
						StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.NON_PAGABILE;
						descPay = "Non pagabile online";
						colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_ROSSO;
						break;
					case "RATEIZZATA":
						StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.RATEIZZATA;
						descPay = "Rateizzata";
						colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
						break;
					case "ADDEBITATA IN BOLLETTA":
						StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.ADDEBITATA_BOLLETTA;
						descPay = "Addebitata in bolletta";
						colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_VERDE;
						break;


					default:
						// For unknown statuses, an empty one becomes NON_DISPONIBILE, while any
						// other text is shown upper-cased, in grey, with state EMPTY. Because
						// EMPTY skips the config lookup, that raw text is kept; e.g. "sospesa" is
						// shown as "SOSPESA".
						checkIfStatoPagabilitaIsNotPag = true;
						StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.NON_DISPONIBILE;
						descPay = "Non disponibile";

						if(!string.IsNullOrEmpty(fattura.Statopagabilita.ToUpper()))
                        {
							StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.EMPTY;
							descPay = fattura.Statopagabilita.ToUpper();
                        }

						colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_GRIGIO;
						break;
				}

				// E.g. an empty status with Importofattura "0,00" becomes "Nulla da pagare"
				// instead of "Non disponibile". The same override applies when an unknown raw
				// status comes with a zero amount.
				if(checkIfStatoPagabilitaIsNotPag && HelperFattura.IsEqualToZero(fattura.Importofattura))
                {
					StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.NULLA_PAGARE;
					descPay = "Nulla da pagare";
					colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_GRIGIO;
                }
				
			}
				catch
				{
					// Any failure in the switch, including a null status or an unparsable amount,
					// ends as NON_DISPONIBILE.
					StatoPagamentoCalcolato = HelperFattura.StatiPagamentoBollette.NON_DISPONIBILE;
					descPay = "Non disponibile";
                    colorPay = ColorApp.COLOR_ARCHIVIO_BOLLETTA_GRIGIO;
				}

				//Imposto gli stati di pagamento dall'App Config!!!!

				DettaglioStatoPagamento statoPag = null;

				// Same rule as for instalments: the enum name is the key into
				// CodificaStatiPagamentoBollette. A missing or incomplete entry leaves the text
				// and colour unset instead of falling back to descPay/colorPay.
				if (SessionManager.Instance.AppConfig.app.CodificaStatiPagamentoBollette != null && StatoPagamentoCalcolato != HelperFattura.StatiPagamentoBollette.EMPTY)
				{
					SessionManager.Instance.AppConfig.app.CodificaStatiPagamentoBollette.TryGetValue(StatoPagamentoCalcolato.ToString(), out statoPag);

					if (statoPag != null && !string.IsNullOrEmpty(statoPag.statoPagamentoText) && !string.IsNullOrEmpty(statoPag.statoPagamentoTextColor))
					{
						mDetPag.statoPagamentoText = statoPag.statoPagamentoText;
						mDetPag.statoPagamentoTextColor = statoPag.statoPagamentoTextColor;
					}
				}
				else
				{
					mDetPag.statoPagamentoText = descPay;
					mDetPag.statoPagamentoTextColor = colorPay;
				}

				// The upper-cased raw status is kept alongside the display text.
				mDetPag.statoPagabilita = fattura.Statopagabilita.ToUpper();

				bolletta.dettaglioStatoPagamento = mDetPag;

			return bolletta;
			
        }


		/// <summary>
		/// Builds at most six summary Bolletta items from graph invoices, in input order, all typed
		/// "F" and tagged with the given commodity.
		/// </summary>
		public static List<Bolletta> ConvertiFattureInBollette(List<FattureGraph> fatture, string Commodity)
        {
			List<Bolletta> list = new List<Bolletta>();

			int i = 0;
           foreach(var elem in fatture)
            {
				if (i == 6) break;

				// Rewrites the source item's totalePostTax in place, turning dots into commas
				// before the amount reaches the Bolletta constructor.
				elem.totalePostTax = elem.totalePostTax.Replace(".", ",");

				Bolletta mBolletta = new Bolletta(elem.totalePostTax);

				mBolletta.dataEmissione = elem.dataFattura;
				mBolletta.Commodity = Commodity;
				mBolletta.tipoDocumento = "F";
				mBolletta.NumFornitura = elem.cdFattura;

				mBolletta.descrizioneGetPeriodo = string.Empty;

				// The period label is built only when both dates are present. They are parsed as
				// yyyyMMdd and shown with Italian abbreviated month names, using the year of the
				// end date; e.g. 20230115 and 20230315 give "gen/mar 2023".
				if(!string.IsNullOrEmpty(elem.dataDa) && !string.IsNullOrEmpty(elem.dataA))
                {
					var datada = DataFormatter.TryParse(elem.dataDa, "yyyyMMdd");
					var dataA = DataFormatter.TryParse(elem.dataA, "yyyyMMdd");

					
				    CultureInfo provider = new CultureInfo("it-IT");
					string mesed = datada.ToString("MMM", provider);
					string meseA = dataA.ToString("MMM", provider);

					mBolletta.descrizioneGetPeriodo = mesed + "/" + meseA + " " + dataA.Year.ToString();
                }

				list.Add(mBolletta);
				i++;
            }
			return list;
        }
      
		/// <summary>
		/// Keeps invoices whose status is DA PAGARE or NON PAGABILE ONLINE, case-insensitively, and
		/// returns them as a new list sorted by due date ascending, as parsed by DataFormatter. A
		/// null status throws.
		/// </summary>
		public static List<Fattura> GetListaDaPagare(List<Fattura> fatture)
        {
			return fatture.Where(fattura => fattura.Statopagabilita.ToUpper() == "DA PAGARE" || fattura.Statopagabilita.ToUpper() == "NON PAGABILE ONLINE")
				.OrderBy(fattura => DataFormatter.TryParse(fattura.Datascadenza,""))
				.ToList();
        }
       
		/// <summary>
		/// Collects each distinct emission year as both key and value. If any invoice throws, the
		/// error is logged and the years gathered so far are returned.
		/// </summary>
		public static Dictionary<string,string> GetListaAnniFromFatture(List<Fattura> fatture)
        {
			Dictionary<string, string> AnniFromFatture = new Dictionary<string, string>();

			try
            {
				foreach (var fattura in fatture)
				{
					var AnnoEmissione = DataFormatter.TryParse(fattura.Dataemissione, "").Year.ToString() ?? "";

					if (!AnniFromFatture.ContainsKey(AnnoEmissione))
						AnniFromFatture.Add(AnnoEmissione, AnnoEmissione);
				}
			}
			catch
            {
				Logger.Log("Errore GetListaAnniFromFatture");
            }

			return AnniFromFatture;
        }
        
		

		/// <summary>
		/// Maps one Fattura to a display Bolletta. The fatture list may be null and is used only to
		/// count the instalments of the same plan. On any exception the error is logged and a new,
		/// empty Bolletta is returned instead of the partly built one.
		/// </summary>
		public static Bolletta GetBollettaFromFattura(Fattura fattura, List<Fattura> fatture, string NumFornitura,string commodity,bool CalcolaMaxRate=true)
        {
			try
            {
				Bolletta bolletta = new Bolletta();

				bolletta.tipoDocumento = (string.IsNullOrEmpty(fattura.Tipodocumento)) ? string.Empty : fattura.Tipodocumento;
				bolletta.numeroDocumento = (string.IsNullOrEmpty(fattura.Numerodocumento)) ? string.Empty : fattura.Numerodocumento;
				bolletta.NumFornitura = NumFornitura;
				// The separators "/" and "-" become "." before DataFormatter parses the text, and
				// the result is rewritten as dd.MM.yyyy. The payment date below only has its
				// separators normalised and is never reparsed.
				bolletta.dataEmissione = (string.IsNullOrEmpty(fattura.Dataemissione)) ? string.Empty : fattura.Dataemissione.Replace("/", ".");
				bolletta.dataEmissione = (string.IsNullOrEmpty(bolletta.dataEmissione)) ? string.Empty : bolletta.dataEmissione.Replace("-", ".");

				if (!string.IsNullOrEmpty(bolletta.dataEmissione))
                {
					var convertedData = DataFormatter.TryParse(bolletta.dataEmissione, "");
					bolletta.dataEmissione = convertedData.ToString("dd.MM.yyyy");
                }


				bolletta.dataScadenza = (string.IsNullOrEmpty(fattura.Datascadenza)) ? string.Empty : fattura.Datascadenza.Replace("/", ".");
				bolletta.dataScadenza = (string.IsNullOrEmpty(bolletta.dataScadenza)) ? string.Empty : bolletta.dataScadenza.Replace("-", ".");

				if (!string.IsNullOrEmpty(bolletta.dataScadenza))
				{
					var convertedData = DataFormatter.TryParse(bolletta.dataScadenza, "");
					bolletta.dataScadenza = convertedData.ToString("dd.MM.yyyy");
				}

				bolletta.Commodity = commodity;
				bolletta.dataPagamento = (string.IsNullOrEmpty(fattura.Datapagamento)) ? string.Empty : fattura.Datapagamento.Replace("/", ".");
				bolletta.dataPagamento = (string.IsNullOrEmpty(bolletta.dataPagamento)) ? string.Empty : bolletta.dataPagamento.Replace("-", ".");
				bolletta.importoFattura = FormatterHelper.FormatImporto(fattura.Importofattura);
				bolletta.importoResiduo = FormatterHelper.FormatImporto(fattura.Importoresiduo);
				bolletta.importocanoneTV = FormatterHelper.FormatImporto(fattura.ImportocanoneTV);
				bolletta.importoresiduocanoneTV = FormatterHelper.FormatImporto(fattura.ImportoresiduocanoneTV);
				bolletta.domiciliata = string.IsNullOrEmpty(fattura.Domiciliata) ? "" : fattura.Domiciliata;
				bolletta.Esistenzadimostratopagamento = string.IsNullOrEmpty(fattura.Esistenzadimostratopagamento) ? "" : fattura.Esistenzadimostratopagamento;
				// A missing plan number defaults to "0".
				bolletta.numPianoRata = (string.IsNullOrEmpty(fattura.Numeropianorata)) ? "0" : fattura.Numeropianorata;
				bolletta.statoPagamentoFattura = string.IsNullOrEmpty(fattura.Statopagabilita) ? "" : fattura.Statopagabilita;
				bolletta.numeroPosizioneRata = (string.IsNullOrEmpty(fattura.Numerorataidentificativounivno)) ? "" : fattura.Numerorataidentificativounivno;
				// totaleRate stays "0" unless the document is an instalment.
				bolletta.totaleRate = "0";
				// Unlike the fields above, a null Statopagabilita is not guarded here; it throws
				// and ends in the catch.
				bolletta.statoFattura = fattura.Statopagabilita.ToLower();
				bolletta.idModuloDiPagamentoRata = fattura.Idmodulodipagamentorata;

				// For an instalment ("R"), totaleRate counts the "R" entries in fatture that share
				// this plan number, this one included if present; e.g. three "R" entries for the
				// same plan give "3". With CalcolaMaxRate false it is set to null instead.
				if (bolletta.tipoDocumento == "R" && fatture != null)
				{
					int rate = 0;

					foreach (var fatturaInList in fatture)
					{
						if (fatturaInList.Numeropianorata == fattura.Numeropianorata && fatturaInList.Tipodocumento == "R")
						{
							rate += 1;
						}
					}

					bolletta.totaleRate = rate.ToString() ?? "";

					if(!CalcolaMaxRate)
                    {
						bolletta.totaleRate = null;
                    }
				}

                // The payment state is derived after the copy and reads Statopagabilita,
                // Importoresiduo, Importofattura, Esistenzadimostratopagamento and Domiciliata
                // from the raw Fattura.
                bolletta = SetDescAndColorPay(bolletta, fattura);
                

                bolletta.Plico = fattura.Plico;
                bolletta.Cup = fattura.Cup;

                Functionality DisserviceObj;

                // The disservice switch is chosen per platform: iOS reads the "multibilliOS" entry
                // and every other OS reads "multibillAndroid".
                if (ServiceBoot.Instance.GetDevice.OS == Constants.iOS)
                {
                    DisserviceObj = NewLoyalty.Models.AppConfig.Functionality.DisserviceRecoveryObj("multibilliOS");
                }
                else
                {
                    DisserviceObj = NewLoyalty.Models.AppConfig.Functionality.DisserviceRecoveryObj("multibillAndroid");
                }

                // A closed disservice turns multibill off; otherwise multibill is on only when
                // both Cup and Plico are present.
                if (DisserviceObj != null && DisserviceObj.isClosed)
                {
                    bolletta.IsMultibill = false;
                }
                else
                {
                    bolletta.IsMultibill = !string.IsNullOrEmpty(bolletta.Cup) && !string.IsNullOrEmpty(bolletta.Plico);
                }

                return bolletta;
            }
            catch
            {
				Logger.Log("Errore GetBollettaFromFattura");
            }

			return new Bolletta();
        }
    }
}
