/*
 * Supplies the tour screen with its pages and button labels and logs which page is seen. GetModels
 * builds three TourModel pages from the titles and descriptions in SessionManager's
 * AppConfig.app.tour. SeeTourModel matches a shown page back to its step by title and sends that
 * step's walkthrough analytics event.
 */
using System.Collections.Generic;
using NewLoyalty.CheckVersion;
using NewLoyalty.Helper;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Tour
{
    public class TourPresenter : BasePresenter
    {
        readonly ITourView view;

        public string ButtonSalta { get { return "Salta"; } }

        public string ButtonAvanti { get { return "Avanti"; } }

        public string ButtonContinua { get { return "Inizia ora"; } }

        public TourPresenter(ITourView view)
        {
            this.view = view;
        }

        public void OnViewReady()
        {
        }

        public void SeeTourModel(TourModel model)
        {
            if (model != null)
            {
                // Reads AppConfig.app.tour without the null checks of ExistTour, so callers must
                // pass pages only while ExistTour is true. When two steps share a title, the first
                // matching step wins.
                if (model.Title == SessionManager.Instance.AppConfig.app.tour.titoloStep1)
                {
                    ConstantAnalytics.Walkthrough(ConstantAnalytics.TypeWalkthrough.TueForniture);
                }
                else if (model.Title == SessionManager.Instance.AppConfig.app.tour.titoloStep2)
                {
                    ConstantAnalytics.Walkthrough(ConstantAnalytics.TypeWalkthrough.SottoControllo);
                }
                else if (model.Title == SessionManager.Instance.AppConfig.app.tour.titoloStep3)
                {
                    ConstantAnalytics.Walkthrough(ConstantAnalytics.TypeWalkthrough.ProvaEnergiaPositiva);
                }
            }
        }

        public bool ExistTour()
        {
            // Checks each link of the chain, so GetModels never dereferences a null AppConfig, app
            // or tour.
            if (SessionManager.Instance.AppConfig != null && SessionManager.Instance.AppConfig.app != null && SessionManager.Instance.AppConfig.app.tour != null)
            {
                return true;
            }
            return false;
        }

        public List<TourModel> GetModels()
        {
            var models = new List<TourModel>();
            // Without a tour config the list comes back empty, not null.
            if (this.ExistTour())
            {
                models.Add(new TourModel { Title = SessionManager.Instance.AppConfig.app.tour.titoloStep1, Description = SessionManager.Instance.AppConfig.app.tour.descrStep1 });
                models.Add(new TourModel { Title = SessionManager.Instance.AppConfig.app.tour.titoloStep2, Description = SessionManager.Instance.AppConfig.app.tour.descrStep2 });
                models.Add(new TourModel { Title = SessionManager.Instance.AppConfig.app.tour.titoloStep3, Description = SessionManager.Instance.AppConfig.app.tour.descrStep3 });
            }
            return models;
        }

        public void ActionButtonRight(string titleButton)
        {
        }
    }
}
