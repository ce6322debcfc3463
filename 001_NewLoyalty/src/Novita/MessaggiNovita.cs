/*
 * Presenter and view contract for the unread message list. On view-ready the presenter shows the
 * loader, requests unread push notifications in the background and hands a non-empty list to the
 * view. An empty list or a failed request shows an alert that closes the page. Tapping a message
 * turns it into a CTA, records analytics, then either opens a call or navigates through
 * PushPresenter with the news tab. It then marks an unread message read and asks the view to
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NewLoyalty.Utils.Core;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.PushNotification.Services;
using NewLoyalty.Rest;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Utils;
using NewLoyalty.Managers.Navigation;
using NewLoyalty.Home.Enums;
using NewLoyalty.Helper;
namespace NewLoyalty.Novita
{
    public class MessaggiNovita
    {
        public interface IMessaggiNovita : IBaseView
        {
            void SetList(List<PushNotificationModel> list);
            void OpenExternalLink(NotificationCTA cta);
            void OpenCall(NotificationCTA cta);
            void OpenLoyalty(NotificationCTA cta);
            void DismissPage();

            void RefreshList();
        }

        public class MessaggiNovitaPresenter
        {
            private PushInteractor interactor;
            private readonly IMessaggiNovita iview;

            public String GetTitle
            {
                get
                {
                    return "Messaggi";
                }
            }

            public MessaggiNovitaPresenter(IMessaggiNovita view)
            {
                iview = view;
                interactor = PushInteractor.Instance;
            }

            public void OnViewReady()
            {
                // The continuation discards the result, so OnViewReady returns at once and a fault
                // in the loading task is not rethrown here.
                GetListNotifiche().ContinueWith(arg =>
                {
                    return;
                });

            }

            private async Task GetListNotifiche()
            {
                iview.Loader(true);
                // Awaiting the continuation instead of the request itself means a failed request
                // does not throw here, so the loader is still hidden at the next step.
                await BackgroundRequest.Instance.GetPushList(CallbackResponse, CallbackErrorResponse, Enumerators.ChiaviRicercaNotificheEnum.UNREAD).ContinueWith(arg => 
                {
                    return;
                });
                iview.Loader(false);
            }

            private void CallbackResponse(object sender, EventArgs e)
            {
                // The list arrives as the sender; a sender of any other type is ignored without
                // calling the view.
                if (sender != null && sender is List<PushNotificationModel>)
                {
                    var list = (sender as List<PushNotificationModel>);
                    if (list != null && list.Count == 0)
                    {
                        Error("Attenzione", "Nessun messaggio da leggere!");
                        return;
                    }
                    iview.SetList(list);
                }
            }

            private void CallbackErrorResponse(object sender, EventArgs e)
            {
                Error("Attenzione", "Impossibile recuperare i messaggi!");
            }

            private void Error(string title, string desc)
            {
                // Both the confirm and dismiss handlers close the page, so the screen closes
                // however the alert is left.
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Service.ErrorService.CustomError(title, desc, "ok"), (sender, e) =>
                {
                    iview.DismissPage();
                }, (sender, e) =>
                {
                    iview.DismissPage();
                });

            }

            public void TapMessaggio(PushNotificationModel model)
            {
                // Returns without acting when ClickManager.CanClick rejects the tap under this
                // presenter's string key.
                if (!ClickManager.CanClick(ToString())) { return; }

                NotificationCTA cta = NotificationHelper.GetNotificationCTA(model);
                ConstantAnalytics.RootNovitaAction(model?.titoloOfferta, model?.codiceUnicaUnivoco, "");
                if (cta.cta == CTANotificationType.ACTION_CALL)
                {
                    iview.OpenCall(cta);
                }
                else if (cta.cta == CTANotificationType.ACTION_URL
                )
                {
                    // For links, visitor data is appended first and then the app campaign id for
                    // news messages; the result replaces cta.content.
                    String linkCmd3Link = ServiceBoot.Instance.GetAnalyticsManager.VisitorAppend(cta.content);
                    linkCmd3Link = ConstantAnalytics.AddAppCid(linkCmd3Link, ConstantAnalytics.TypeAddAppCid.AppCidNovitaMsg, "null");
                    cta.content = linkCmd3Link;

                    PushPresenter.Instance.NavigateToFromPushNotificationAsync(model, Tabs.NOVITA);
                }
                else
                {
                    // Every CTA type other than call and URL takes the same navigation with the
                    // news tab.
                    PushPresenter.Instance.NavigateToFromPushNotificationAsync(model, Tabs.NOVITA);
                }

                // Only unread messages are marked read and trigger a list refresh; already read
                // ones skip both.
                if (model != null && !model.isRead)
                {
                    PushInteractor.Instance.SegnaComeLetta(model);
                    iview?.RefreshList();
                }

            }

        }


    }
}
