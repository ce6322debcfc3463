/*
 * Adapts the support presenter for a caller that only needs the Scrivici destination.
 * OpenFormSupporto stores the caller's callback, builds a SupportoPresenter that receives this
 * object, and asks it for an encrypted support request. Only GoToScrivici reacts: it passes the
 * URL, the section title and the open-intent flag to that callback. Every other view method is
 * empty, so loaders, alerts, lists and other navigation requested by the presenter are dropped.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Models.Alert;
using NewLoyalty.Supporto;
using NewLoyalty.Supporto.Model;
using NewLoyalty.Utils.Core;
using NewLoyalty.WebViewFE;

namespace NewLoyalty.Models.Chat
{
    class SupportoChat : ISupporto, IBaseView
    {
        public SupportoChat()
        { }

        /// <summary>
        /// Null until OpenFormSupporto runs. GoToScrivici invokes it without a check, so
        /// OpenFormSupporto must be called first.
        /// </summary>
        private Action<string, string, bool> callback;
        public void OpenFormSupporto(Action<string, string, bool> callback)
        {
            this.callback = callback;
            // A new presenter is created on each call and receives this object.
            SupportoPresenter supportoPresenter = new SupportoPresenter(this);
            supportoPresenter.RichiediSupportoEncrypt();
        }

        public void GoToScrivici(string urlString, string titleSection, bool openIntent)
        {
            callback(urlString, titleSection, openIntent);
        }

        public void CheckChatAvailability()
        {
        }

        public void GoToChiamaci(bool enabled)
        {
        }

        public void GoToExternalUrl(string url)
        {
        }

        public void GoToFAQ()
        {
        }

        public void GoToSnodoChat(string title, string subTitle, ChatOperationType chatOperationType)
        {
        }

        public void GoToTrovaci(string url, string title, string color, ConfigWebView confiWebView)
        {
        }

        public void Loader(bool isShow)
        {
        }

        public void OpenUrlInterno(string url, string title, string color, ConfigWebView config)
        {
        }

        public void ShowAlert(ConfermaModel confermaModel)
        {
        }

        public void ShowKoPage(ThankYouModel model)
        {
        }

        public void ShowList(List<SupportoItem> list)
        {
        }

        public void GoToAltriCanali(string url, string title, string color, ConfigWebView confiWebView)
        {
        }

        public void ShowFaqList(List<AppConfig.FAQ> faqs)
        {
        }
    }
}
