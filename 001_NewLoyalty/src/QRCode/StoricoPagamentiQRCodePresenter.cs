/*
 * Loads the user's QR-code payment history when the view is ready and passes it to the view's
 * list. A non-empty list shows no message, an empty one shows a no-payments text, and a null
 * response shows a coming-soon text. The interactor is created in OnViewReady, so that method must
 * run before the history is fetched.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Helper;
using NewLoyalty.Home.Interactor;

namespace NewLoyalty.QRCode
{
	public class StoricoPagamentiQRCodePresenter
	{
		IStoricoPagamentiQRCode view;

		QRCodeInteractor interactor;
		public readonly string TitlePage = "Storico pagamenti";

		public StoricoPagamentiQRCodePresenter(IStoricoPagamentiQRCode view)
		{
			this.view = view;
		}

		public void OnViewReady()
		{
			interactor = new QRCodeInteractor();

			NewLoyalty.Helper.ConstantAnalytics.TracciaQrCode(ConstantAnalytics.QrCode.Storico);

			// Not awaited; the empty continuation leaves any exception unobserved here.
			GetStoricoPagamentiQRCode().ContinueWith(arg => { });
		}

		async Task GetStoricoPagamentiQRCode()
		{
			view.Loader(true);
			var response = await interactor.GetStoricoPagamentiQRCode();
			view.Loader(false);

			if (response != null && response.Count > 0)
			{
				view.PopulateList(response, string.Empty, true);
			}
			else if (response != null && response.Count == 0)
			{
				view.PopulateList(response, "Gentile cliente, non risultano bollette pagate tramite la funzionalità di qr-code.", false);
			}
			else
			{
				view.PopulateList(response, "Presto visualizzerai lo storico delle bollette pagate tramite la funzionalità di qr-code", false);
			}
		}

		public void TapBack()
		{
			view.ClosePage();
		}
	}
}
