/*
 * Gives a consumption calendar view its header text. The constructor reads the title and
 * description from the session app config, and Bind pushes them to the view and then signals
 * OnViewReady. Bind does nothing when no view was supplied.
 */
using NewLoyalty.Managers;
using NewLoyalty.Proxy;
using NewLoyalty.Models;
using NewLoyalty.Utils;
using NewLoyalty.Consumi2G.Model;
using NewLoyalty.Consumi2G.Rest;
using System.Net.Http;
using NewLoyalty.Helper.Boot;

namespace NewLoyalty.Consumi2G
{
    public class CalendarConsumi2GPresenter
    {
        private string title;
        private string description;
        private ICalendar2GConsumption iView;

        public CalendarConsumi2GPresenter(ICalendar2GConsumption iView)
        {
            this.iView = iView;
            title = SessionManager.Instance.AppConfig.app.consumi2G.titleCalendarView;
            description = SessionManager.Instance.AppConfig.app.consumi2G.descriptionCalendarView;
        }

        public void Bind()
        {
            if (iView == null)
            {
                return;
            }

            // Null config strings become string.Empty, so the view never gets null. OnViewReady is
            // called last, after both texts are set.
            iView.SetTitle(string.IsNullOrEmpty(title) ? string.Empty : title);
            iView.SetDescription(string.IsNullOrEmpty(description) ? string.Empty : description);

            iView.OnViewReady();
        }
    }
}
