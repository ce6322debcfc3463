/*
 * View contract for the Fibra lead form. It sets the page title, header, user info, address check
 * and its title, the required-fields label, the footer conditions and a submit button that can be
 * enabled. It leads to a ThankYouModel page, a rules page or back. TypeInfoUserFibra names five
 * user fields. TypeLeadFibra names three request kinds, with RichiestaAttivazione as 0 and the
 * default.
 */
using NewLoyalty.Fibra.leadACaldo.model;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Fibra.leadACaldo
{
    public enum TypeInfoUserFibra
    {
        nome, cognome, telefono_cellulare, codice_fiscale, email
    }

    public enum TypeLeadFibra
    {
        RichiestaAttivazione, RichiestaAggiornamentoIndirizzo, RichiestaAggiornamentoCopertura
    }

    public interface InterfaceLeadACaldoFibra : IBaseView
    {
        void GoToBack();

        void GoToThankYouPage(ThankYouModel model);

        void GoToRegolamento(string TitleInformativa, string UrlInformativa, string ButtonInformativa);

        void SetTitlePage(string title);

        void SetHeader(string title, string desc);

        void SetCenter(InfoUserFibra infoUserFibra);

        void SetCheckAddress(CheckAddress checkAddressodel);

        void SetCheckAddressTitle(string title);

        void SetRequiredFieldsLabel(string title);

        void SetFooter(ConditionInfoFibra condition);

        void SetButton(string title);

        void EnableButton(bool Enable);
    }
}
