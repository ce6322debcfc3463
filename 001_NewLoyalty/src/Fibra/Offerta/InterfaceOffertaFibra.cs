/*
 * View contract for the Fibra offer page. It sets the header and the labels of the supply and
 * address buttons, shows or hides the address button, and fills the OffertaFibra promo list. It
 * also navigates to the coverage check, to close or to support.
 */
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Utils.Core;
using System.Collections.Generic;

namespace NewLoyalty.Fibra.Offerta
{
    public enum TypeButton
    {
        CLOSE, PROSEGUI, FORNITURE, INDIRIZZO
    }

    public interface InterfaceOffertaFibra : IBaseView
    {
        void SetHeader(string title, string subTitle, string urlImg, string imgBackground);

        void SetFornitureButton(string title);

        void SetIndirizzoButton(string title);

        void SetVisibilityIndirizzoButton(bool visibility);

        void SetListPromo(List<OffertaFibra> list);

        void GoToVerificaCopertura();

        void GoToClose();

        void GoToSupport();
    }

}
