/*
 * Declares the personal-data view: showing loaded personal data, offering province and
 * municipality lists with a title, clearing the city, and showing confirm or thank-you pages.
 */
using System.Collections.Generic;
using NewLoyalty.Models;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Account.DatiPersonali
{
    public interface IDatiPersonali : IBaseView
    {
        void GetDatiPersonali(DatiAnagraficiModel datiAnagrafici);

        void ShowListProvincia(List<string> list, string titolo);

        void ShowListComune(List<string> list, string titolo);

        void ClearCitta();

        void ShowThankYouPage(ThankYouModel model);

        void ShowConfirmPage(ConfermaModel model);

        void GoBack();

        void ResetView();
    }
}
