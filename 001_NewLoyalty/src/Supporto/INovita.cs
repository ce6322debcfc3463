/*
 * News and promotions screen contract. The controller fills the promotion list with a header, the
 * table rows or the Mgm section. It then handles call-to-action taps by opening a link, a call or
 * loyalty, and can also open third-party registry, messages, Mgm, QR code or Fibra, or refresh.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.Novita;
using NewLoyalty.Novita.Promo;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Supporto
{
    public interface INovita : IBaseView
    {
        void ShowListNovitaEPromozioni(String descHeader, List<PushNotificationModel> list);

        void ShowListTable(List<ItemNovita> list);

        void ShowListMgm(String headerTitle, String desc, String nameButton, String urlImg);

        void OpenExternalLink(NotificationCTA cta);

        void OpenCall(NotificationCTA cta);

        void OpenLoyalty(NotificationCTA cta);

        void OpenRegistroContoTerzi();

        void OpenMessaggi();

        void OpenMgm(Promo promo);

        void RefreshList();

        void GoToQRCode();

        void OpenFibra();
    }
}
