/*
 * Support screen contract. The controller shows the item list and the FAQs, then routes each
 * choice: the FAQ page, web pages with URL, title, colour and ConfigWebView, calling, the chat hub
 * with a ChatOperationType, external URLs, or write-to-us. Failures go to a KO page or a
 * confirmation alert.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Models.Alert;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Supporto.Model;
using NewLoyalty.Utils.Core;
using NewLoyalty.WebViewFE;

namespace NewLoyalty.Supporto
{
    public interface ISupporto : IBaseView
    {
        void ShowList(List<SupportoItem> list);

        void GoToFAQ();

        void GoToTrovaci(String url, String title, String color, ConfigWebView confiWebView);

        void GoToChiamaci(Boolean enabled);

        void GoToAltriCanali(String url, String title, String color, ConfigWebView confiWebView);

        void GoToSnodoChat(String title, String subTitle, ChatOperationType chatOperationType);

        /// <summary>
        /// This has the same four-argument shape as GoToTrovaci and GoToAltriCanali, so the three
        /// differ only by destination.
        /// </summary>
        void OpenUrlInterno(String url, String title, String color, ConfigWebView config);

        void GoToExternalUrl(String url);

        void ShowKoPage(ThankYouModel model);

        void ShowAlert(ConfermaModel confermaModel);

        void GoToScrivici(String urlString, String titleSection, Boolean openIntent);

        void ShowFaqList(List<FAQ> faqs);
    }
}
