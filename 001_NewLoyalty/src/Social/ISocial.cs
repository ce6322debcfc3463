/*
 * Social login screen contract: close, close with strong login, reload with a URL, or open
 * externally.
 */
using System;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Social
{
    public interface ISocial: IBaseView
    {

        void ClosePage();

        void ClosePageAndLoginStrong();

        void ReloadWebView(String url);

        void OpenInExternal(String url);

    }
}
