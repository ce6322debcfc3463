/*
 * Presenter for the page shown after the coverage check. On view ready it tracks the completion
 * event, builds a ModelRedirectBody and hands its title, body and button texts to the view; each
 * remaining method maps one tap to a navigation call on the view.
 */
using NewLoyalty.Helper;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Utils;

namespace NewLoyalty.Fibra.redirect
{
    public class PresenterRedirectToWeb
    {
        private readonly InterfaceRedirectToWeb Iview;

        public PresenterRedirectToWeb(InterfaceRedirectToWeb Iview)
        {
            this.Iview = Iview;
        }

        public void OnViewReady()
        {
            ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.VerificaCoperturaCompletata);
            // The model is built anew on each call, so it reflects the config as it is at that
            // moment.
            ModelRedirectBody model = new ModelRedirectBody();
            Iview.SetTitlePage(model.titlePage);
            Iview.SetPage(model);
            Iview.SetButtons(model.buttonAccedi, model.buttonHome);
        }

        public void TapHomePage()
        {
            Iview.GoToHomePage();
        }

        public void TapAccedi()
        {
            string url = Link.GetUrl("areaClientiMyenel", true);
            // The customer-area URL goes through ConstantAnalytics.AddAppCid with the
            // novelty-message type and a fixed tag, and the returned string is what the view
            // opens.
            url = ConstantAnalytics.AddAppCid(url, ConstantAnalytics.TypeAddAppCid.AppCidNovitaMsg, "associazione_fornitura_fibra");
            Iview.GoToAreaClientiMyEvvanix(url);
        }

        public void TapBack()
        {
            Iview.GoToBack();
        }
    }
}
