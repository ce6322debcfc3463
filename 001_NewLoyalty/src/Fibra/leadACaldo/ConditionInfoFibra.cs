/*
 * Backs the consent footer of the fiber lead form. It holds three checkbox flags that the view
 * sets, plus labels and privacy text read live from the app configuration. The presenter enables
 * submit only when flagAccetta and flagPrestaIlConsenso are both true.
 */
using System;
using NewLoyalty.Managers;
namespace NewLoyalty.Fibra.leadACaldo
{
    public class ConditionInfoFibra
    {
        public string header
        {
            get
            {
                // Recomputed on every access: each #privacyFibra# placeholder in the configured
                // markdown is swapped for the privacy link, so "[info](#privacyFibra#)" becomes
                // "[info](<link>)".
                string markDown = SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.privacy;
                string url = Models.AppConfig.Link.GetUrl("privacyFibra", false);
                return markDown.Replace("#privacyFibra#", url);
            }
        }
        public bool flagAccetta { get; set; }
        public string labelFlagAccetto => SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.accetto;
        public bool flagNonAccetta { get; set; }
        public string labelNonFlagAccetto => SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.nonAccetto;

        public bool flagPrestaIlConsenso { get; set; }
        public string labelPrestaIlConsenso => SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.consenso;

        public ConditionInfoFibra() { }
    }
}
