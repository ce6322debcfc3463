/*
 * Declares the chat-hub view: setters for the title, subtitle, description and CTA label, plus
 * navigation to the write-to-us page, an internal web page or a call.
 */
using NewLoyalty.WebViewFE;

namespace NewLoyalty.Chat.Interface
{
    public interface ISnodoChat
    {
        void SetTitle(string title);

        void SetSubTitle(string subTitle);

        void SetDescription(string descritpion);

        void SetCtaLabel(string ctaLabel);

        void GoToScrivici(string url, string title, bool contains);

        void OpenUrlInterno(string url, string title, string color, ConfigWebView config);

        void GoToChiamaci(bool v);
    }
}
