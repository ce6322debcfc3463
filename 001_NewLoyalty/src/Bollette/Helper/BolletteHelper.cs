/*
 * Turns a bills archive response into what the screens show: a float series for a chart, the
 * section list of a supply's bills page, a single top-bill card, and amounts formatted in Italian
 * or US style. GetSectionBollette and ConvertiBolletteInTopBills both pick the invoices of the
 * result whose contract account id is contained in the given account string. Both then hand each
 * invoice to HelperFattura.GetBollettaFromFattura for mapping. GetBolletta first reloads the cards
 * in the background and stores every non-empty contract account in SessionManager, and only then
 * looks up the invoice and reports it through the callback.
 */
using System.Collections.Generic;
using NewLoyalty.Bollette.Model;
using System;
using NewLoyalty.FornitureDetail;
using NewLoyalty.Managers;
using static NewLoyalty.Forniture.Model.CardResponse;
using System.Linq;
using NewLoyalty.Rest;
using NewLoyalty.Proxy;
using NewLoyalty.ServiziStatoConti.Rest;
using NewLoyalty.Helper;
using System.Globalization;
using NewLoyalty.Bollette.TopBollette;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Utils;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Bollette.Helper
{
	public class BolletteHelper
	{
		public BolletteHelper()
		{
		}
		/// <summary>
		/// Six placeholder bills with fixed amounts, used by BollettePerIlGraficoFloat when it has
		/// no usable data.
		/// </summary>
		public static List<Bolletta> BollettePerIlGraficoDefault()
		{
			var lista = new List<Bolletta>();
			lista.Add(new Bolletta("50"));
			lista.Add(new Bolletta("60"));
			lista.Add(new Bolletta("70"));
			lista.Add(new Bolletta("55"));
			lista.Add(new Bolletta("65"));
			lista.Add(new Bolletta("50"));
			return lista;
		}

		/// <summary>
		/// Reads amounts written with '.' as the thousands separator and ',' as the decimal mark,
		/// for example "1.234,56" becomes "1234.56" and then 1234.56f. Entries with an empty amount
		/// are skipped. A null list, or any amount that fails to parse, gives the default series
		/// 50, 60, 70, 55, 65, 50. The recursion ends after one call because those default strings
		/// parse.
		/// </summary>
		public static List<float> BollettePerIlGraficoFloat(List<Bolletta> list)
		{
		

			try
			{
				if (list == null)
				{
					return BollettePerIlGraficoFloat(BollettePerIlGraficoDefault());
				}
				// The query is deferred, so float.Parse runs inside ToList on the return line,
				// which is still inside the try, so a bad amount reaches the catch.
				var listaTemp = from tmp in list
								where !string.IsNullOrEmpty(tmp.importoFattura)
								select float.Parse(tmp.importoFattura.Replace(".", "").Replace(",", ".").Replace(" ", ""), CultureInfo.InvariantCulture);
				return listaTemp?.ToList();
			}
			catch (Exception ex)
			{
				Logger.Log(ex.Message);
				return BollettePerIlGraficoFloat(BollettePerIlGraficoDefault());
			}
		}

		/// <summary>
		/// complete is called only when the card request returns a non-empty card list and a
		/// matching invoice is found; in every other case it is never called. The ContinueWith only
		/// logs.
		/// </summary>
		public static void GetBolletta(ResponseArchivioBolletta response, string contoContrattuale, string numeroDocumento, string tipologia, EventHandler complete)
		{
			List<Fattura> fatture = null;
			string commodity = string.Empty;

			BackgroundRequest.Instance.RequestCard(NewLoyalty.Proxy.TypeRequest.ManualShowAlertWithStatus, (sender, e) =>
		   {
			   if (sender != null)
			   {
				   if (sender is List<Card> cards && cards.Any())
				   {
					   // The session list is replaced, not appended to, each time cards come back.
					   SessionManager.Instance.ListaContiContrattuali = new List<string>();
					   foreach (var card in cards)
					   {
						   if (!string.IsNullOrEmpty(card.contoContrattuale))
						   {
							   if (card.contoContrattuale == contoContrattuale)
							   {
								   commodity = card.commodity;
							   }
							   SessionManager.Instance.ListaContiContrattuali.Add(card.contoContrattuale);
							   // Which result is found depends only on the contoContrattuale
							   // argument, not on the card, and the break keeps the first match.
							   foreach (var result in response.results)
							   {
								   // This is a substring test: an argument of "001234" matches a
								   // result whose account is "1234".
								   if (contoContrattuale.Contains(result.contoContrattuale))
								   {
									   fatture = result.fatture;
									   break;
								   }
							   }
						   }
					   }

					   Fattura fat = null;

					   if (fatture != null && fatture.Count > 0)
					   {
						   foreach (var fattura in fatture)
						   {
							   // The document number is also matched by containment, while the
							   // document type must be exactly equal.
							   if (numeroDocumento.Contains(fattura.Numerodocumento) && tipologia.Equals(fattura.Tipodocumento))
							   {
								   fat = fattura;
								   break;
							   }
						   }
					   }

					   if (fat != null)
					   {
						   var bol = HelperFattura.GetBollettaFromFattura(fat, fatture, numeroDocumento, commodity, true);
						   complete(bol, null);
					   }
				   }
			   }
		   }, null).ContinueWith(arg =>
				{
					Logger.Log("complete card");
				});
		}

		/// <summary>
		/// Builds the "Bollette" section: a "Da pagare" header followed by the bills to pay, then
		/// one header per year followed by that year's other bills. Unlike GetBolletta, this loop
		/// has no break, so the last matching result wins. With no results, or an empty account,
		/// the model comes back with an empty list.
		/// </summary>
		public static DettaglioFornituraModel GetSectionBollette(ResponseArchivioBolletta model, string contoContrattuale, string codiceFornitura, string commodity)
		{

			var dettaglioModel = new DettaglioFornituraModel("Bollette", TipoSezioneFornitura.BOLLETTE, false);

			if (model.results != null && model.results.Any() && !string.IsNullOrEmpty(contoContrattuale))
			{
				List<Fattura> fatture = null;
				foreach (var result in model.results)
				{
					if (contoContrattuale.Contains(result.contoContrattuale))
					{
						fatture = result.fatture;
					}
				}

				if (fatture != null && fatture.Count > 0)
				{

					var risultato = HelperFattura.GetListaDaPagare(fatture);

					if (risultato != null && risultato.Any())
					{

						dettaglioModel.list.Add(new SectionBollette("Da pagare", TypeBollette.HEADER));

						foreach (var fattur in risultato)
						{
							dettaglioModel.list.Add(new SectionBollette(HelperFattura.GetBollettaFromFattura(fattur, fatture, codiceFornitura, commodity, true)));
						}
					}

					// Only the keys of the returned dictionary are used, and empty year keys are
					// skipped.
					var dictAnni = HelperFattura.GetListaAnniFromFatture(fatture);


					foreach (var anno in dictAnni.Keys)
					{
						if (!string.IsNullOrEmpty(anno))
						{
							// The status is compared case-insensitively through ToUpper, so bills
							// already listed under "Da pagare", and those not payable online, are
							// left out. The year is matched by its presence in the emission-date
							// string.
							var filtered = fatture.Where(fattura => fattura.Dataemissione.Contains(anno) && fattura.Statopagabilita.ToUpper() != "DA PAGARE" && fattura.Statopagabilita.ToUpper() != "NON PAGABILE ONLINE");
							// Sorts by due date, newest first, then by emission date, then by the
							// document number read as a number with its leading zeros removed.
							filtered = filtered.OrderByDescending(q => DataFormatter.TryParse(q.Datascadenza, "")).ThenByDescending(q => DataFormatter.TryParse(q.Dataemissione, "")).ThenByDescending(q => q?.Numerodocumento?.LongWithoutLeadingZero()).ToList();
							// A year header is added only when at least one invoice survives the
							// filter.
							if (filtered != null && filtered.Any())
							{
								dettaglioModel.list.Add(new SectionBollette(anno, TypeBollette.HEADER));

								foreach (var fatt in filtered)
								{
									dettaglioModel.list.Add(new SectionBollette(HelperFattura.GetBollettaFromFattura(fatt, fatture, codiceFornitura, commodity, true)));
								}
							}
						}
					}
				}
			}


			return dettaglioModel;
		}


		/// <summary>
		/// Wraps a TopBolletteResponse in a BaseResponse; listTopBill stays null when no invoice
		/// matches. The first bill to pay is preferred; otherwise the first invoice in the order
		/// received is used. CalcolaMaxRate is passed on only in the to-pay case, and the fallback
		/// always passes true.
		/// </summary>
		internal static BaseResponse ConvertiBolletteInTopBills(ResponseArchivioBolletta model, string contoContrattuale, string numeroForniture, string commodity, bool CalcolaMaxRate = true)
		{

			var dettaglioModel = new TopBollette.Model.TopBolletteResponse();
			SectionBollette firstBill = null;

			if (model.results != null && model.results.Any() && !string.IsNullOrEmpty(contoContrattuale))
			{
				List<Fattura> fatture = null;
				foreach (var result in model.results)
				{
					if (contoContrattuale.Contains(result.contoContrattuale))
					{
						fatture = result.fatture;
					}
				}

				if (fatture != null && fatture.Count > 0)
				{
					var risultato = HelperFattura.GetListaDaPagare(fatture);
					if (risultato != null && risultato.Any())
					{
						firstBill = new SectionBollette(HelperFattura.GetBollettaFromFattura(risultato[0], fatture, numeroForniture, commodity, CalcolaMaxRate));
					}
					else
					{
						firstBill = new SectionBollette(HelperFattura.GetBollettaFromFattura(fatture[0], fatture, numeroForniture, commodity, true));
					}
				}

				if (firstBill != null)
				{
					dettaglioModel.listTopBill = GeneraLista(firstBill.bolletta);
				}
			}

			return new BaseResponse()
			{
				Data = dettaglioModel
			};
		}


		/// <summary>
		/// Always returns a one-element list built from the given bill.
		/// </summary>
		private static List<TopBollette.Model.TopBollette> GeneraLista(Bolletta bolletta)
		{
			var topBills = new List<TopBollette.Model.TopBollette>();

			var topBolletta = new TopBollette.Model.TopBollette();

			if (bolletta.IsRata())
			{
				topBolletta.title = "Rata";
			}

			// Receipts get the title "Ricevuta del " followed by the emission date; every other
			// bill gets "Del " followed by it.
			if (bolletta.IsRicevuta())
			{
				topBolletta.title = "Ricevuta del " + bolletta?.dataEmissione;
			}
			else
			{
				topBolletta.title = "Del " + bolletta?.dataEmissione;
			}

			// The due date is rewritten as dd.MM.yyyy and put after "Scade il " or "Scaduta il ".
			string dateString = DataFormatter.TryParse(bolletta?.dataScadenza, "").ToString("dd.MM.yyyy");

			topBolletta.subtitle = GetLabelScadutaScade(bolletta.dataScadenza) + dateString;
			topBolletta.value = bolletta?.importoFattura;            
			topBolletta.stato = bolletta.statoFattura;
			topBolletta.tipoDocumento = bolletta.tipoDocumento;
			topBolletta.numeroDocumento = bolletta.numeroDocumento;
            // A null or empty id becomes an empty string.
            topBolletta.idModuloDiPagamentoRata = String.IsNullOrEmpty(bolletta.idModuloDiPagamentoRata) ? String.Empty : bolletta.idModuloDiPagamentoRata;
			topBolletta.dettaglioStatoPagamento = bolletta.dettaglioStatoPagamento;
			topBolletta.bolletta = bolletta;

			topBills.Add(topBolletta);

			return topBills;
		}

		/// <summary>
		/// Computes days as today minus the due date. Zero or less (due today or later) gives
		/// "Scade il "; a positive count gives "Scaduta il ", so a bill due yesterday gives 1 and
		/// "Scaduta il ".
		/// </summary>
		public static string GetLabelScadutaScade(string dataScadenza)
		{
			var dueDate = DataFormatter.TryParse(dataScadenza, "");
			var today = DataFormatter.TryParse(DataFormatter.Today, "");
			var diferenza = today.Subtract(dueDate).Days;

			if (diferenza <= 0)
			{
				return "Scade il ";
			}
			return "Scaduta il ";
		}

		/// <summary>
		/// Reads the input with a '.' decimal mark and writes it in it-IT style, for example 1234.5
		/// becomes "1.234,50". The "0,0.00" pattern forces at least two integer digits, so 5 first
		/// becomes "05,00". Empty input gives "0,00". On a parse error the input is returned
		/// unchanged.
		/// </summary>
		public static string FormatImporto(string importo)
		{
			if (String.IsNullOrEmpty(importo))
			{
				return "0,00";
			}
			string risultato = importo;
			try
			{
				var myCultureInfo = new CultureInfo("it-IT");
				double temp = Convert.ToDouble(importo, CultureInfo.InvariantCulture);
				risultato = String.Format(myCultureInfo, "{0:0,0.00}", temp);
				var split = risultato.Split(',');

				// Drops the forced leading zero of two-digit integer parts: "05,00" becomes
				// "5,00", and 0 goes from "00,00" to "0,00"; "12,00" is kept.
				if (split != null && split.Length > 0 && split[0].Length == 2)
				{
					var f = split[0].Substring(0, 1);
					var s = split[0].Substring(1, 1);
					f = f.Equals("0") ? "" : f;
					risultato = f + s + "," + split[1];
				}

				Logger.Log($"Importo in ingresso: {temp} Importo in uscita {risultato}");

				// Negative values keep the padding zero after the sign, so this step turns
				// "-05,00" into "-5,00".
				risultato = risultato.Replace("-0", "-");

			}
			catch (Exception ex)
			{
				Logger.Log(ex);
			}

			if (risultato.Equals("00,00"))
			{
				return "0,00";
			}

			return risultato;
		}

		/// <summary>
		/// Same conversion as FormatImporto, but in en-US style with ',' for thousands and '.' for
		/// decimals, for example 1234.5 becomes "1,234.50". Empty input gives "0.00", and a parse
		/// error returns the input unchanged.
		/// </summary>
		public static string GetFormatImportDouble(string import)
		{
			if (String.IsNullOrEmpty(import))
			{
				return "0.00";
			}

			string risultato = import;
			try
			{
				var myCultureInfo = new CultureInfo("en-US");
				double temp = Convert.ToDouble(import, CultureInfo.InvariantCulture);
				risultato = String.Format(myCultureInfo, "{0:0,0.00}", temp);
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
			}

			return risultato;

		}



	}
}
