/*
 * Supplies the prospect home screen. It resets the session for a prospect user both when the view
 * is ready and on exit. It returns a fixed title and reads the subtitle and promotions from the
 * app config's prospectCommercialPromo, falling back to empty values when that part of the config
 * is missing. Tapping a promo sends analytics and opens its CTA link in the browser.
 */
using System.Collections.Generic;
using NewLoyalty.HomeProspect.Interface;
using NewLoyalty.Managers;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;

namespace NewLoyalty.HomeProspect.Presenter
{
    public class HomeProspectPresenter
    {
        private IHomeProspectView view;

        public HomeProspectPresenter(IHomeProspectView view)
        {
            this.view = view;
        }

        public void OnViewReady()
        {
            SessionManager.Instance.ResetForProspectUser();
        }

        /// <summary>
        /// True only when AppConfig, its app section and prospectCommercialPromo are all non-null.
        /// </summary>
        private bool ExistProspect()
        {
            if (SessionManager.Instance.AppConfig != null && SessionManager.Instance.AppConfig.app != null && SessionManager.Instance.AppConfig.app.prospectCommercialPromo != null)
            {
                return true;
            }

            return false;
        }

        public string GetTitle()
        {
            return "Entra in Evvanix Energia";
        }

        public string GetSubtitle()
        {
            if (!ExistProspect())
            {
                return "";
            }

            return SessionManager.Instance.AppConfig.app.prospectCommercialPromo.sottotitolo;
        }

        public List<Promo> GetPromotions()
        {
            List<Promo> listPromotion = new List<Promo>();
            if (ExistProspect())
            {
                // Returns the list held by the config after sending the Prospect analytics event.
                // When the config is missing it returns a new empty list and sends no analytics.
                var promos = SessionManager.Instance.AppConfig.app.prospectCommercialPromo.listaPromo;
                ConstantAnalytics.Prospect(promos);
                return promos;
            }

            return listPromotion;
        }

        public void TapPromo(Promo promo)
        {
            ConstantAnalytics.ProspectActionCard(promo);
            // promo may be null, in which case a null CTA value is passed on. The analytics
            // manager adds its visitor data first, then AddAppCid adds the prospect value with the
            // string "null".
            string link = ServiceBoot.Instance.GetAnalyticsManager.VisitorAppend(promo?.CTA_value);
            link = ConstantAnalytics.AddAppCid(link, ConstantAnalytics.TypeAddAppCid.AppCidProspect, "null");
            view.GoToBrowser(link);         
        }

        public void TapExit()
        {
            SessionManager.Instance.ResetForProspectUser();
        }



    }
}
