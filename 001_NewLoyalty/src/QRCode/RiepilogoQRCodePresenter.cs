/*
 * Shows the bill that the scan screen stored in SessionManager.RiepilogoQrCode and starts paying
 * it. GetList copies the stored response, formats its amounts and builds label/value pairs for the
 * view, using "Non disponibile" or "-" for missing data. TapPagaOra maps the same stored response
 * into a SiaPagamentiModel and passes it to the view's email check with the QR-code payment
 * action. Both methods expect the session value to be set before the screen opens.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Dispositive.ModPagamento;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Models.Sia;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.QRCode.Model;
using NewLoyalty.ServiziStatoConti.Rest;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.QRCode
{
	public class RiepilogoQRCodePresenter
	{
		IRiepilogoQRCode view;
		string TitleQrCode = "Paga con uno scatto";
		string SubTitleQrCode = "Riepilogo bolletta";
		string TitleButton = "Paga Ora";

		public RiepilogoQRCodePresenter(IRiepilogoQRCode view)
		{
			this.view = view;
		}

		public void OnViewReady()
		{
			view.SetInfoPage(TitleQrCode, SubTitleQrCode, TitleButton);
			GetList();
			ConstantAnalytics.TracciaQrCode(ConstantAnalytics.QrCode.BollettaInquadrata);
		}

		public void TapBack()
		{
			view.ClosePage();
		}

		public void TapPagaOra()
		{
			var riepilogoQrCode = SessionManager.Instance.RiepilogoQrCode;

			var datapagamento = new SiaPagamentiModel()
			{
				CodiceFornitura = riepilogoQrCode.NumeroFornitura,
				Commodity = riepilogoQrCode.Commodity,
				IdFattura = riepilogoQrCode.TipologiaDocumento == "F" ? riepilogoQrCode.NumeroDocumento : GetIDFromNOInvoiceType(riepilogoQrCode.QrcodeInput),
				Importo = riepilogoQrCode.ImportoDaPagare,
				ImportoResiduo = riepilogoQrCode.ImportoResiduo,
				DataScadenza = riepilogoQrCode.Datascadenza,
				TipoDocumento = riepilogoQrCode.TipologiaDocumento == "S" ? "F" : riepilogoQrCode.TipologiaDocumento,
				IsRata = (riepilogoQrCode.TipologiaDocumento == "F" ? 0 : 1) != 0
			};

			ConstantAnalytics.TracciaQrCode(ConstantAnalytics.QrCode.PagaSia);

			this.view.CheckEmail(datapagamento, ActionPayment.QR_CODE_SIA);
		}

		/// <summary>
		/// Removes the first 4 and the last 2 characters, so a 37-character payload yields its
		/// characters 4–34, 31 in all; input shorter than 6 characters throws.
		/// </summary>
		string GetIDFromNOInvoiceType(string numDoc)
		{
			numDoc = numDoc.Substring(4, numDoc.Length - 4);

			numDoc = numDoc.Substring(0, numDoc.Length - 2);

			return numDoc;
		}

		void GetList()
		{
			// Built as a copy so the amount formatting below changes only this instance and not
			// the session object.
			ReponseBollettaQRcode riepilogoQrCode = new ReponseBollettaQRcode();

			riepilogoQrCode.Commodity = SessionManager.Instance.RiepilogoQrCode.Commodity;
			riepilogoQrCode.NumeroDocumento = SessionManager.Instance.RiepilogoQrCode.NumeroDocumento;
			riepilogoQrCode.Businesspartner = SessionManager.Instance.RiepilogoQrCode.Businesspartner;
			riepilogoQrCode.Contratto = SessionManager.Instance.RiepilogoQrCode.Contratto;
			riepilogoQrCode.TipologiaDocumento = SessionManager.Instance.RiepilogoQrCode.TipologiaDocumento;
			riepilogoQrCode.ImportoDaPagare = SessionManager.Instance.RiepilogoQrCode.ImportoDaPagare;
			riepilogoQrCode.Datascadenza = SessionManager.Instance.RiepilogoQrCode.Datascadenza;
			riepilogoQrCode.QrcodeInput = SessionManager.Instance.RiepilogoQrCode.QrcodeInput;
			riepilogoQrCode.ImportoResiduo = SessionManager.Instance.RiepilogoQrCode.ImportoResiduo;
			riepilogoQrCode.NumeroFornitura = SessionManager.Instance.RiepilogoQrCode.NumeroFornitura;
			riepilogoQrCode.DataDilazione = SessionManager.Instance.RiepilogoQrCode.DataDilazione;
			riepilogoQrCode.CodiceEsito = SessionManager.Instance.RiepilogoQrCode.CodiceEsito;
			riepilogoQrCode.DescrizioneEsito = SessionManager.Instance.RiepilogoQrCode.DescrizioneEsito;
			riepilogoQrCode.Controcontrattuale = SessionManager.Instance.RiepilogoQrCode.Controcontrattuale;

			Dictionary<string, string> ListaInfoBolletta = new Dictionary<string, string>();

			try
			{
				// A null session value throws in the copy above, before this try, so it is not
				// caught here.
				if (riepilogoQrCode != null)
				{
					riepilogoQrCode.ImportoDaPagare = FormatterHelper.FormatImporto(riepilogoQrCode.ImportoDaPagare);
					riepilogoQrCode.ImportoResiduo = FormatterHelper.FormatImporto(riepilogoQrCode.ImportoResiduo);

					ListaInfoBolletta.Add("Numero Cliente", riepilogoQrCode.NumeroFornitura != null ? riepilogoQrCode.NumeroFornitura : "Non disponibile");
					ListaInfoBolletta.Add("Bolletta N°", riepilogoQrCode.NumeroDocumento != null ? riepilogoQrCode.NumeroDocumento : "Non disponibile");
					// Empty or "-" dates show "-"; any other date is parsed by DataFormatter and
					// shown as dd/MM/yyyy.
					if (!string.IsNullOrEmpty(riepilogoQrCode.Datascadenza) && !riepilogoQrCode.Datascadenza.Equals("-"))
					{
						var dt = DataFormatter.TryParse(riepilogoQrCode.Datascadenza != null ? riepilogoQrCode.Datascadenza : "-", "");
						ListaInfoBolletta.Add("Data di scadenza :", dt.ToString("dd/MM/yyyy"));
					}
					else
					{
						ListaInfoBolletta.Add("Data di scadenza :", "-");
					}
					ListaInfoBolletta.Add("Importo da pagare", riepilogoQrCode.ImportoDaPagare != null ? riepilogoQrCode.ImportoDaPagare + " €" : "Non disponibile");

					// The two amounts are compared after FormatImporto, so both sides are in the
					// same format; the residual row appears only when it differs from the total
					// and is not zero.
					if (riepilogoQrCode.ImportoResiduo != null && riepilogoQrCode.ImportoDaPagare != null && (riepilogoQrCode.ImportoResiduo != riepilogoQrCode.ImportoDaPagare) && !HelperFattura.IsEqualToZero(riepilogoQrCode.ImportoResiduo))
					{
						ListaInfoBolletta.Add("Importo residuo", riepilogoQrCode.ImportoResiduo + " €");
					}

					view.SetList(ListaInfoBolletta);
				}
			}
			catch (Exception e)
			{
				// On any failure the rows added so far are still shown.
				view.SetList(ListaInfoBolletta);
				Logger.Log(e);
			}
		}
	}
}
