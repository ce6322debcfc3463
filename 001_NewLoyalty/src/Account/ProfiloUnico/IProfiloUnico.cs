/*
 * Declares the unique-profile view: fed an email and phone number, it shows confirm and thank-you
 * pages and opens the new-password step with a contact, phone flag and token.
 */
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Account.ProfiloUnico
{
    public interface IProfiloUnico : IBaseView
    {
        void GetListProfiloUnico(string email, string phoneNumber);

        void ShowConfirmPage(ConfermaModel model);

        void GoToChooseNewPassword(string contact, bool isNumberPhone, string token);

        void ShowThankYouPage(ThankYouModel model);
    }

    public enum TipoRigaProfilo
    {
        HEADER,
        ROW,
        SPACE
    }
}
