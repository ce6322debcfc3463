/*
 * View contract for a redirect page: title, body from ModelRedirectBody, two button labels, and
 * navigation to a URL, home or back.
 */
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Fibra.redirect
{
    public interface InterfaceRedirectToWeb : IBaseView
    {
        void GoToAreaClientiMyEvvanix(string url);

        void GoToHomePage();

        void GoToBack();

        void SetPage(ModelRedirectBody model);

        void SetTitlePage(string title);

        void SetButtons(string accedi, string homepage);
    }
}
