/*
 * Makes two calls for QR-code bills. Pagabilita posts the gln, document reference and amount to
 * the utility service, then returns the reply with its status attached, the expiry reformatted and
 * the reference stored in QrcodeInput. It also keeps that reply in the ReponseBollettaQRcode
 * field. GetStoricoPagamentiQRCode fetches the payment history and flattens it into display rows
 * grouped by payment year. Each year gets a header, then four detail rows per payment with
 * separator rows between them. Both methods return null on failure, and no sorting is applied.
 */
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
	public class QRCodeInteractor : BaseInteractor
	{
		internal ReponseBollettaQRcode ReponseBollettaQRcode;

		public QRCodeInteractor()
		{
		}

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
			BaseResponse baseResponse = await Connector.Instance.PostRequestAsync<ReponseBollettaQRcode>("v1/pagabilita", model, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 1000, null, null);
			if (baseResponse != null && baseResponse.Data != null && baseResponse.Data is ReponseBollettaQRcode)
			{
				try
				{
					ReponseBollettaQRcode = (baseResponse.Data as ReponseBollettaQRcode);
					ReponseBollettaQRcode.Status = baseResponse.Status;
					// A parsed date equal to DateTime.MinValue is treated as missing and shown as
					// "-". Any other date is shown as dd/MM/yyyy.
					DateTime dateTime = DataFormatter.TryParse(ReponseBollettaQRcode.Datascadenza);
					DateTime minValue = DateTime.MinValue;
					if (dateTime == minValue)
					{
						ReponseBollettaQRcode.Datascadenza = "-";
					}
					else
					{
						ReponseBollettaQRcode.Datascadenza = dateTime.ToString("dd/MM/yyyy");
					}
					ReponseBollettaQRcode.QrcodeInput = rifDoc;
					result = ReponseBollettaQRcode;
					return result;
				}
				catch
				{
					// Any exception while mapping is logged, and the method falls through to
					// return null.
					Logger.Log("ReponseBollettaQRcode.Datascadenza tryparse fallito");
				}
			}
			result = null;
			return result;
		}

		public async Task<List<SezioneDettaglioStorico>> GetStoricoPagamentiQRCode()
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("canale", "M");
			BaseResponse baseResponse = await Connector.Instance.GetRequestAsync<ReponseArchivioQRcode>(parameters, "gestione webv1/bollette/fatture/qrcode", MicroservicesNames.PAG, TypeRequest.ManualShowAlertWithStatus, 1000);
			if (baseResponse != null && baseResponse.Data != null && baseResponse.Data is ReponseArchivioQRcode)
			{
				Dictionary<string, List<ArchivioQRcode>> pagamentiPerAnno = new Dictionary<string, List<ArchivioQRcode>>();
				ReponseArchivioQRcode reponseArchivioQRcode = baseResponse.Data as ReponseArchivioQRcode;
				// With no payments, status code "-1" means an empty history and returns an empty
				// list; any other status returns null.
				if (reponseArchivioQRcode.pagamenti == null || reponseArchivioQRcode.pagamenti.Count == 0)
				{
					if (baseResponse.Status != null && baseResponse.Status.code != null && baseResponse.Status.code == "-1")
					{
						return new List<SezioneDettaglioStorico>();
					}
					return null;
				}
				foreach (ArchivioQRcode item in reponseArchivioQRcode.pagamenti)
				{
					// Payments without a date are skipped. The key is the parsed year as text, so
					// a payment in 2023 goes under "2023".
					if (!string.IsNullOrEmpty(item.dataPagamento))
					{
						DateTime dateTime = DataFormatter.TryParse(item.dataPagamento);
						string key = dateTime.Year.ToString() ?? "";
						List<ArchivioQRcode> pagamentiAnno;
						if (!pagamentiPerAnno.TryGetValue(key, out pagamentiAnno))
						{
							pagamentiAnno = new List<ArchivioQRcode>();
						}
						// Removing and re-adding under the same key stores the same list
						// reference, so the net effect is appending the payment to that year's
						// list.
						if (pagamentiPerAnno.ContainsKey(key))
						{
							pagamentiPerAnno.Remove(key);
						}
						pagamentiAnno.Add(item);
						pagamentiPerAnno.Add(key, pagamentiAnno);
					}
				}
				try
				{
					List<SezioneDettaglioStorico> list = new List<SezioneDettaglioStorico>();
					for (int i = 0; i < pagamentiPerAnno?.Count; i++)
					{
						string anno = pagamentiPerAnno.Keys.ElementAt(i);
						list.Add(new RowHeader
						{
							title = anno,
							tipoSezione = TipoSezione.HEADER
						});
						List<ArchivioQRcode> pagamentiAnno;
						pagamentiPerAnno.TryGetValue(anno, out pagamentiAnno);
						if (pagamentiAnno != null)
						{
							// indice is the payment's position within its year. The first payment
							// is preceded by a space row, each payment but the last is followed by
							// a line row, and the last is followed by a space row. For example, a
							// year with two payments yields header, space, four rows, line, four
							// rows and space, which is 12 rows.
							int indice = 0;
							foreach (ArchivioQRcode pagamento in pagamentiAnno)
							{
								RowDetail rigaDocumento = new RowDetail();
								rigaDocumento.title = "N° documento";
								rigaDocumento.desc = pagamento.numeroDocPagato;
								rigaDocumento.tipoSezione = TipoSezione.ROW;
								rigaDocumento.isBold = false;
								RowDetail rigaCliente = new RowDetail();
								rigaCliente.title = "Numero Cliente";
								rigaCliente.desc = pagamento.numeroCliente;
								rigaCliente.tipoSezione = TipoSezione.ROW;
								rigaCliente.isBold = false;
								RowDetail rigaData = new RowDetail();
								rigaData.title = "Pagato il";
								DateTime dataPagata = DataFormatter.TryParse(pagamento.dataPagamento);
								// The payment's own dataPagamento is overwritten with the
								// reformatted date.
								pagamento.dataPagamento = dataPagata.ToString("dd/MM/yyyy");
								rigaData.desc = pagamento.dataPagamento;
								rigaData.tipoSezione = TipoSezione.ROW;
								rigaData.isBold = false;
								RowDetail rigaImporto = new RowDetail();
								rigaImporto.title = "Importo";
								if (!string.IsNullOrEmpty(pagamento.importo))
								{
									// For example, "12.50" becomes "12,50€". An empty amount
									// leaves desc unset.
									rigaImporto.desc = pagamento.importo.Replace(".", ",") + "€";
								}
								rigaImporto.tipoSezione = TipoSezione.ROW;
								rigaImporto.isBold = true;
								if (indice == 0)
								{
									RowDetail spazio = new RowDetail();
									spazio.title = " ";
									spazio.desc = " ";
									spazio.tipoSezione = TipoSezione.SPACE;
									list.Add(spazio);
								}
								list.Add(rigaDocumento);
								list.Add(rigaCliente);
								list.Add(rigaData);
								list.Add(rigaImporto);
								if (indice != pagamentiAnno.Count - 1)
								{
									RowDetail linea = new RowDetail();
									linea.title = " ";
									linea.desc = " ";
									linea.tipoSezione = TipoSezione.LINE;
									list.Add(linea);
								}
								else
								{
									RowDetail spazio = new RowDetail();
									spazio.title = " ";
									spazio.desc = " ";
									spazio.tipoSezione = TipoSezione.SPACE;
									list.Add(spazio);
								}
								indice++;
							}
						}
					}
					return list;
				}
				catch (Exception ex)
				{
					// Errors while building rows are logged, and null is returned below.
					Logger.Log(ex);
				}
			}
			return null;
		}
	}
}
