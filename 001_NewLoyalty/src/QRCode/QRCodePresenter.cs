/*
 * Drives the QR-code payment start screen. It sets the header text and sends the user to the
 * scanner, or validates a fixed code in mock mode. ValidateQrCode drops everything up to the first
 * "?" and splits the rest into a 13-character gln, an 18-character document reference and a
 * 6-character amount. Only a 37-character payload reaches Pagabilita, which asks the interactor
 * whether the bill is payable. On "000" it stores the response in SessionManager.RiepilogoQrCode
 * and opens the summary; otherwise it shows an alert chosen by CodiceEsito.
 */
using System;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Home.Interactor;
using NewLoyalty.Managers;
using NewLoyalty.QRCode.Model;
using NewLoyalty.ServiceError.Interface;
using NewLoyalty.Utils;

namespace NewLoyalty.QRCode
{
	public class QRCodePresenter
	{
		QRCodeInteractor interactor;
		IQRCode view;

		/// <summary>
		/// Payload length required after the prefix is removed: 13 + 18 + 6 = 37.
		/// </summary>
		int QrCodeLength = 37;

		string TitleQrCode = "Inquadra il QR code";
		string subTitleQrCode = "Lo trovi nelle prime pagine della bolletta o sulla diffida/sollecito.";

		string msgDefault = "Siamo spiacenti. Non è stato possibile recuperare il documento da pagare.";

		IErrorManager errore = ServiceBoot.Instance.GetErrorManager;

		public QRCodePresenter(IQRCode view)
		{
			this.view = view;
			interactor = new QRCodeInteractor();
		}

		public void OnViewReady()
		{
			view.SetHeader("Paga con uno scatto", "Per pagare basta un semplice scatto", "Grazie a questo servizio potrai pagare più velocemente una bolletta, una diffida o un sollecito della tua fornitura oppure della fornitura di un tuo conoscente. <br><br>Inquadra il QR code che trovi sulle prime due pagine della bolletta o sulla diffida/sollecito nelle versioni digitali oppure cartacee. <br><b>Attenzione:</b> non confonderti con il QR code presente nell’avvisatura di pagamento (ex bollettino)!", "Storico Pagamenti", "Inquadra il QR code");

			// Clears a code kept from an earlier scan so it is not reused.
			SessionManager.Instance.ValidQRCode = string.Empty;

			NewLoyalty.Helper.ConstantAnalytics.TracciaQrCode(ConstantAnalytics.QrCode.PagaConUnoScatto);
		}

		public void TapBack()
		{
			view.ClosePage();
		}

		public void TapInquadraLaBolletta()
		{
            if (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock)
			{
				// In mock mode this fixed string is validated instead of opening the camera; once
				// its leading "?" is dropped, exactly 37 characters remain.
				ValidateQrCode("?1234567890123456789011123456789876543");
				return;
			}

			view.GoToScanner(TitleQrCode, subTitleQrCode);
		}

		public void TapStoricoPagamenti()
		{
			view.GoToStorico();
		}

		private async System.Threading.Tasks.Task Pagabilita(string gln, string rifDoc, string importo)
		{
			// Reset first so that a failed or non-"000" check leaves no earlier summary in the
			// session.
			SessionManager.Instance.RiepilogoQrCode = null;

			view.Loader(true);

			var response = await interactor.Pagabilita(gln, rifDoc, importo);

			view.Loader(false);

			// The default message covers a null response, an empty code, "001" and any code not
			// listed below.
			var txt = msgDefault;

			if (response != null && !string.IsNullOrEmpty(response.CodiceEsito))
			{
				if (response.CodiceEsito == "001")
				{
					txt = msgDefault;
				}
				else if (response.CodiceEsito == "002")
				{
					txt = "Siamo Spiacenti. L'importo della bolletta è errato o la bolletta non è pagabile con questa funzionalità.";
				}
				else if (response.CodiceEsito == "003")
				{
					txt = "Gentile cliente, non è possibile pagare questa bolletta in quanto risulta già pagata.";
				}
				else if (response.CodiceEsito == "004")
				{
                    txt = "Gentile cliente, non è possibile pagare questa bolletta in quanto risulta già pagata o non pagata attraverso questo servizio.";
				}
				else if (response.CodiceEsito == "005")
				{
					txt = "Gentile cliente, non è possibile pagare questa bolletta in quanto risulta già pagata o non pagabile attraverso questo servizio.";
				}
				else if (response.CodiceEsito == "006")
				{
					txt = "Gentile cliente, non è possibile pagare questa bolletta in quanto risulta già pagata o non pagabile attraverso questo servizio.";
				}
				else if (response.CodiceEsito == "007")
				{
					txt = "Siamo spiacenti, la bolletta indicata non è pagabile tramite questo servizio.";
				}
				else if (response.CodiceEsito == "000")
				{
					// The summary screen reads this session value, so it must be set before
					// navigating.
					SessionManager.Instance.RiepilogoQrCode = response;
					view.GoToRiepilogo();
					return;
				}
			}


			// An alert appears only when the response and its Status exist and the result is not
			// GEN10; a null response or a null Status shows nothing.
			if (response != null && response.Status != null && response.Status.result.ToUpper() != "GEN10")
			{
				GoToKoPage(txt);
			}
		}

		void GoToKoPage(string msg)
		{
			errore.ShowAlert(NewLoyalty.ServiceError.Service.ErrorService.CustomError("Attenzione", msg, "ok"), null, null, null);
		}

		public void ValidateQrCode(string qrCodeResult)
		{
			try
			{
				if (string.IsNullOrEmpty(qrCodeResult))
				{
					GoToKoPage(msgDefault);
					return;
				}

				// Short input is rejected here, and any text still too short for the slices below
				// throws into the catch, which also ends in the default alert.
				if (qrCodeResult.Length < 36)
				{
					GoToKoPage(msgDefault);
					return;
				}

				if (qrCodeResult.Contains("?"))
				{
					// Everything up to and including the first "?" is removed; for the mock string
					// only the leading "?" goes.
					int startRageAccessTokenValue = qrCodeResult.IndexOf("?") + 1;

					int lenghtAccessTokenValue = qrCodeResult.Length;

					qrCodeResult = qrCodeResult.Substring(startRageAccessTokenValue, lenghtAccessTokenValue - startRageAccessTokenValue);
				}

				Logger.Log(qrCodeResult.Length.ToString() + " ___ ");

				// Fixed slices: characters 0–12 are the gln, 13–30 the document reference and
				// 31–36 the amount.
				string gln = qrCodeResult.Substring(0, 13);
				Logger.Log(gln.Length.ToString() + " ___ ");
				Logger.Log(gln + " ___ ");

				string rifDoc = qrCodeResult.Substring(13, 18);
				Logger.Log(rifDoc.Length.ToString() + " ___ ");
				Logger.Log(rifDoc + " ___ ");

				string importo = qrCodeResult.Substring(31, 6);
				Logger.Log(importo.Length.ToString() + " ___ ");
				Logger.Log(importo + " ___ ");

				// Longer payloads survive the slicing but fail this check and get the default
				// alert.
				if (qrCodeResult.Length == QrCodeLength)
				{
					SessionManager.Instance.ValidQRCode = qrCodeResult;
					// The task is not awaited, so errors inside Pagabilita never reach this
					// method's catch.
					this.Pagabilita(gln, rifDoc, importo).ContinueWith(arg => { });
					return;
				}
			}
			catch
			{
				Logger.Log("Errore qr-code");
			}

			// Reached on a wrong length or on any exception; the success path returns before this
			// point.
			GoToKoPage(msgDefault);
		}
	}
}
