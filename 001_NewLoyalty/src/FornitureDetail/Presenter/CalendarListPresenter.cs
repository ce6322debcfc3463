/*
 * Feeds the month-picker screen with a fixed title and description and sends analytics both when
 * the screen resumes and when a month is tapped. Bind does nothing while the view is null.
 */
using NewLoyalty.Forniture.Model;
using NewLoyalty.Forniture.Service;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Subscription.Helper;
using NewLoyalty.Subscription.Model;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Utils;

namespace NewLoyalty.FornitureDetail.Presenter
{
    public class CalendarListPresenter
    {
        private string title;
        private string description;
        private ICalendarList iView;

        public CalendarListPresenter(ICalendarList iView)
        {
            this.iView = iView;

            // These texts are fixed here and do not come from the app config.
            title = "Scegli un mese";
            description = "Puoi visualizzare i consumi effettuati negli ultimi 13 mesi";
        }

        public void OnResume()
        {
            ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.scegliMese, ConstantAnalytics.EeVecchioPianoValue, "consumi effettuati:scegli un mese", false);
        }

        public void TapMounth()
        {
            // Uses the cambiaMese event with the same source label as OnResume, which uses
            // scegliMese, so the two can be told apart in analytics.
            ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.cambiaMese, ConstantAnalytics.EeVecchioPianoValue, "consumi effettuati:scegli un mese", false);
        }

        public void Bind()
        {
            if (iView == null)
            {
                return;
            }

            // The IsNullOrEmpty guard makes sure the view always receives a non-null string.
            iView.SetTitle(string.IsNullOrEmpty(title) ? string.Empty : title);
            iView.SetDescription(string.IsNullOrEmpty(description) ? string.Empty : description);
            iView.OnViewReady();
        }

        /// <summary>
        /// Contract the month-picker view must implement so Bind can push its texts.
        /// </summary>
        public interface ICalendarList
        {
            void SetTitle(string title);
            void SetDescription(string description);
            void OnViewReady();
        }

    }
}
