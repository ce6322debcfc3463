/*
 * Presenter for the rettifica screen: it fills the view's fixed texts when the view is ready and
 * records analytics on resume. On tap it builds a web-flow container for the given supply code and
 * hands it to the view, or it closes the page.
 */
using NewLoyalty.Helper;
using NewLoyalty.Utils.Core;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Enumerators.Dispositive;

namespace NewLoyalty.Dispositive.Rettifica
{
    public class RettificaPresenter
    {
        private readonly IRettifica Iview;

        public RettificaPresenter(IRettifica Iview)
        {
            this.Iview = Iview;
        }

        public void OnViewReady()
        {
            // The body text includes HTML tags (<b>, <br>) and is passed as-is.
            Iview.SetPage("Rettifica ultima bolletta",
                          "Che cos’è la rettifica ultima bolletta?",
                          "Il servizio di <b>“Rettifica Ultima bolletta”</b> ti permette di inserire il valore reale del consumo, quando questo risulta minore di quello stimato nell’ultima bolletta.<br><br>Clicca su Rettifica per procedere all’inserimento dei consumi reali effettuati.",
                          "Rettifica");
        }

        public void OnResume()
        {
            ConstantAnalytics.LandingRettifica();
        }

        public void TapRettifica(string codiceFornitura)
        {
            SFWebViewSettings sFWebViewSettings = new SFWebViewSettings(SectionColor.MAGENTA, "Rettifica bolletta");
            // Built with 5 and magenta settings, then configured with the supply code before the
            // view starts the flow.
            SalesForceContainer model = new SalesForceContainer(5, sFWebViewSettings);
            model.ConfigRettificaBolletta(codiceFornitura);
            Iview.StartDispositiva(model);
        }

        public void TapClose()
        {
            Iview.ClosePage();
        }
    }
}
