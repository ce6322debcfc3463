/*
 * View contract for a supply's detail screen, built from a list of TipoSezioneFornitura sections
 * that UpdateSection refreshes by position. It inherits GoToDettaglioBolletta and
 * GoToGestisciOreFree from ISectionBolletteListener and GoToPdf from IDownload, so one
 * implementing class answers all of them. The remaining members navigate to history, landing
 * pages, plans, e-box history, consumption detail and push lists, each passing the data the next
 * page takes, and also refresh the alias and show alerts.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Forniture.Interface;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Models.Alert;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.ScegliTu.Model;
using NewLoyalty.Subscription.Model;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Utils.Core;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.FornitureDetail.Interface
{
    public interface IFornitureDetail : ISectionBolletteListener, IBaseView, IDownload
    {
        void GetSezioni(List<TipoSezioneFornitura> sezioni);

        /// <summary>
        /// Takes the new section model and two int positions: the section first, then the row
        /// inside it.
        /// </summary>
        void UpdateSection(DettaglioFornituraModel modelSection, int positionSection, int positionRow);

        void GoToStorico(string contoContrattuale);

        void RefreshAlias(string newAlias);

        void GoToLandingPageAutolettura(SalesForceContainer container);

        void GoToLandingPageModPag();

        void GoToLandingPageBollettaWeb();

        void GoToRettificaBolletta();

        void GoToRateizzaBolletta(SalesForceContainer container);

        void GoToPlanDetail(string idPianoAttivo, ResponsePlanDetail planDetail);

        void GoToScegliTu(List<PianoScegliTu> piani, string codiceFornitura, ScegliTuResult esitoScegliTuaModel);

        void GoToBack();

        void AlertEditOreFree(AlertOreFree model);

        void ShowAlert(ConfermaModel confermaModel);

        void GoToModificaEmailRecapitoRicevuta(SalesForceContainer container);

        void GoToChangePlanFlow();

        void GoToTuttiIPiani(string idPianoAttivo, List<Plan> plansList);

        void GoToStoricoEBox(List<ResponseTopEbox.MoneyBox> moneyBoxList, Summary summary);

        void GoToConsumptionDetail(List<SubscriptionDailyConsumption> getLastDailyConsumptions, Recap recap, string startDate, string endDate);

        /// <summary>
        /// Asks whether push notifications are enabled; since the method returns void, the answer
        /// comes back through the EventHandler.
        /// </summary>
        void AreNotificationsEnabled(EventHandler CallbackPushAreEnabled);

        void GoToOverlayPushNotificationNotEnabled();

        void GotToPushList(DettaglioFornituraModel listPushNotification, Card card);

        void RefreshFirstPushInFornitureDetail();

        void GoToConsumptionDetailWithErrorOrUpdate(string code);

        void GoToSupport();

        void GoToDettaglioConsumi2G(BaseResponse responseAggregateConsumption);
    }
}
