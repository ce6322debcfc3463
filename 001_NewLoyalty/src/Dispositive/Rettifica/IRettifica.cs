/*
 * Declares the correction view: it sets the page texts and button label, starts the dispositive
 * flow from a SalesForceContainer, and closes directly or through an alert.
 */
using NewLoyalty.Account.Model;
using static NewLoyalty.Account.Model.GetContactResponse;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Utils.Core;
using NewLoyalty.WebViewFE;

namespace NewLoyalty.Dispositive.Rettifica
{
    public interface IRettifica : IBaseView
    {
        void ClosePage();

        void SetPage(string titlePage, string title, string desc, string nameButton);

        void StartDispositiva(SalesForceContainer container);

        void AlertClosePage();
    }
    
}
