/*
 * Screen contract for the merge web flow. Unlike IChat and IFibra, it can route home, and a
 * Login.TypeGoToLogin argument picks the route. It has no thank-you page member.
 */
using System;

namespace NewLoyalty.Models.Merge
{
    public interface IMerge
	{

		void Loader(Boolean isShow);

        void EvaluateJavascript(String input);

        void GoToHome(Login.TypeGoToLogin street);

        void ClosePage();

        void OpenExternalBrowser(String url);

        void ShowAlert(NewLoyalty.ServiceError.Model.ErrorModel errorModel, Boolean GoToLogin = true);

        void ShowWebView();

    }
}
