using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Proxy;
using NewLoyalty.QRCode.Model;
using NewLoyalty.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NewLoyalty.Home.Interactor
{
	/// <summary>
	/// Checks whether a QR-coded bill can be paid and builds the year-grouped history of QR
	/// payments.
	/// </summary>
	public class QRCodeInteractor : BaseInteractor
	{
		/// <summary>
		/// Holds the last successful check result and is replaced on every successful call.
		/// </summary>
		internal ReponseBollettaQRcode ReponseBollettaQRcode;

		public QRCodeInteractor()
		{
		}

		/// <summary>
		/// Returns null when the response is missing or not the expected type; otherwise the expiry
		/// is normalized for display.
		/// </summary>
		public async Task<ReponseBollettaQRcode> Pagabilita(string gln, string rifDoc, string importo)
		{
			ReponseBollettaQRcode result;
			RequestInfoQRcode model = new RequestInfoQRcode
			{
				Content = new RequestInfoQRcode.DataContent
				{
					importo = importo,
					riferimentoDocumento = rifDoc,
					gln = gln
				}
			};
			// 1000 is passed straight to the connector; with ManualShowAlertWithStatus the caller
			// decides how errors are shown.
			BaseResponse baseResponse = await Connector.Instance.PostRequestAsync<ReponseBollettaQRcode>("v1/pagabilita", model, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 1000, null, null);
			if (baseResponse != null && baseResponse.Data != null && baseResponse.Data is ReponseBollettaQRcode)
			{
				try
				{
					ReponseBollettaQRcode = (baseResponse.Data as ReponseBollettaQRcode);
					ReponseBollettaQRcode.Status = baseResponse.Status;
					DateTime dateTime = DataFormatter.TryParse(ReponseBollettaQRcode.Datascadenza);
					DateTime minValue = DateTime.MinValue;
					// TryParse signals failure with MinValue, so an unparseable expiry is shown as
					// "-".
					if (dateTime == minValue)
					{
						ReponseBollettaQRcode.Datascadenza = "-";
					}
					else
					{
						ReponseBollettaQRcode.Datascadenza = dateTime.ToString("dd/MM/yyyy");
					}
					// Keeps the scanned document reference on the result for later screens.
					ReponseBollettaQRcode.QrcodeInput = rifDoc;
					result = ReponseBollettaQRcode;
					return result;
				}
				catch
				{
					Logger.Log("ReponseBollettaQRcode.Datascadenza tryparse fallito");
				}
			}
			result = null;
			return result;
		}

		/// <summary>
		/// Returns an empty list when the service reports no payments with code "-1", and null on
		/// any other empty or failed response.
		/// </summary>
		public async Task<List<SezioneDettaglioStorico>> GetStoricoPagamentiQRCode()
		{
			List<SezioneDettaglioStorico> result;
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("canale", "M");
			Dictionary<string, string> parameters = dictionary;
			BaseResponse baseResponse = await Connector.Instance.GetRequestAsync<ReponseArchivioQRcode>(parameters, "gestione webv1/bollette/fatture/qrcode", MicroservicesNames.PAG, TypeRequest.ManualShowAlertWithStatus, 1000);
			if (baseResponse != null && baseResponse.Data != null && baseResponse.Data is ReponseArchivioQRcode)
			{
				Dictionary<string, List<ArchivioQRcode>> dictionary2 = new Dictionary<string, List<ArchivioQRcode>>();
				ReponseArchivioQRcode reponseArchivioQRcode = baseResponse.Data as ReponseArchivioQRcode;
				if (reponseArchivioQRcode.pagamenti == null || reponseArchivioQRcode.pagamenti.Count == 0)
				{
					if (baseResponse.Status != null && baseResponse.Status.code != null && baseResponse.Status.code == "-1")
					{
						result = new List<SezioneDettaglioStorico>();
						return result;
					}
					result = null;
					return result;
				}
				foreach (ArchivioQRcode item in reponseArchivioQRcode.pagamenti)
				{
					if (!string.IsNullOrEmpty(item.dataPagamento))
					{
						DateTime dateTime = DataFormatter.TryParse(item.dataPagamento);
						// Years become string keys; an unparseable date falls under "1" (year of
						// MinValue).
						string key = dateTime.Year.ToString() ?? "";
						List<ArchivioQRcode> value;
						if (!dictionary2.TryGetValue(key, out value))
						{
							value = new List<ArchivioQRcode>();
						}
						// Remove and re-add, so a year key keeps its original insertion slot only
						// by implementation detail; the section order is not guaranteed by
						// Dictionary.
						if (dictionary2.ContainsKey(key))
						{
							dictionary2.Remove(key);
						}
						value.Add(item);
						dictionary2.Add(key, value);
					}
				}
				try
				{
					List<SezioneDettaglioStorico> list = new List<SezioneDettaglioStorico>();
					// Each year emits a header, then per payment four rows preceded by a space for
					// the first payment and followed by a line, or a space after the last one.
					for (int i = 0; i < dictionary2?.Count; i++)
					{
						string text = dictionary2.Keys.ElementAt(i);
						list.Add(new RowHeader
						{
							title = text,
							tipoSezione = TipoSezione.HEADER
						});
						List<ArchivioQRcode> value2;
						dictionary2.TryGetValue(text, out value2);
						if (value2 != null)
						{
							int num = 0;
							foreach (ArchivioQRcode item2 in value2)
							{
								RowDetail rowDetail = new RowDetail();
								rowDetail.title = "N° documento";
								rowDetail.desc = item2.numeroDocPagato;
								rowDetail.tipoSezione = TipoSezione.ROW;
								rowDetail.isBold = false;
								RowDetail rowDetail2 = new RowDetail();
								rowDetail2.title = "Numero Cliente";
								rowDetail2.desc = item2.numeroCliente;
								rowDetail2.tipoSezione = TipoSezione.ROW;
								rowDetail2.isBold = false;
								RowDetail rowDetail3 = new RowDetail();
								rowDetail3.title = "Pagato il";
								DateTime dateTime2 = DataFormatter.TryParse(item2.dataPagamento);
								// Overwrites the item's raw date with its display form, so the
								// source object is changed.
								item2.dataPagamento = dateTime2.ToString("dd/MM/yyyy");
								rowDetail3.desc = item2.dataPagamento;
								rowDetail3.tipoSezione = TipoSezione.ROW;
								rowDetail3.isBold = false;
								RowDetail rowDetail4 = new RowDetail();
								rowDetail4.title = "Importo";
								if (!string.IsNullOrEmpty(item2.importo))
								{
									// Only the separator is swapped: "12.50" shows as "12,50€",
									// with no rounding or thousands grouping.
									rowDetail4.desc = item2.importo.Replace(".", ",") + "€";
								}
								rowDetail4.tipoSezione = TipoSezione.ROW;
								rowDetail4.isBold = true;
								if (num == 0)
								{
									RowDetail rowDetail5 = new RowDetail();
									rowDetail5.title = " ";
									rowDetail5.desc = " ";
									rowDetail5.tipoSezione = TipoSezione.SPACE;
									list.Add(rowDetail5);
								}
								list.Add(rowDetail);
								list.Add(rowDetail2);
								list.Add(rowDetail3);
								list.Add(rowDetail4);
								// A single payment in a year gets a space both above and below it.
								if (num != value2.Count - 1)
								{
									RowDetail rowDetail6 = new RowDetail();
									rowDetail6.title = " ";
									rowDetail6.desc = " ";
									rowDetail6.tipoSezione = TipoSezione.LINE;
									list.Add(rowDetail6);
								}
								else
								{
									RowDetail rowDetail7 = new RowDetail();
									rowDetail7.title = " ";
									rowDetail7.desc = " ";
									rowDetail7.tipoSezione = TipoSezione.SPACE;
									list.Add(rowDetail7);
								}
								num++;
							}
						}
					}
					result = list;
					return result;
				}
				catch (Exception ex)
				{
					Logger.Log(ex);
				}
			}
			result = null;
			return result;
		}
	}
}
