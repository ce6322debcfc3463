/*
 * Presenter for a push-notification overlay. It shows a title, body and footer taken from the
 * record keyed "pushoverlayextra". The "do not show" button writes a fixed counter into shared
 * settings before closing. Close and back set the same session flag that the maintenance page
 * uses.
 */
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;

namespace NewLoyalty.Subscription.Disservice
{
    public class PushNotificationOverlayPresenter
    {
        private readonly IPushNotificationOverlay Iview;
        Functionality material;
        /// <summary>
        /// The value stored under "pushOverlayCounter" each time the "do not show" button is
        /// tapped.
        /// </summary>
        private const int COUNTER_PUSH_OVERLAY_DEFAULT = 9;

        public PushNotificationOverlayPresenter(IPushNotificationOverlay Iview)
        {
            this.Iview = Iview;
        }

        public void OnViewReady()
        {
            material = Functionality.PushNoficiationOverlayRecoveryObj("pushOverlayExtra".ToLower());
            Iview.CreatePage(material.titleMessage, material.bodyMessage, material.footerMessage);
        }

        public void TapNotVisualizeButton()
        {
            SetPushOverlayVisualizationCounter();
            Iview.ClosePage();
        }

        private void SetPushOverlayVisualizationCounter()
        {
            // Overwrites any earlier counter with 9 rather than adding to it.
            ServiceBoot.Instance.GetShareSettings.Set("pushOverlayCounter", COUNTER_PUSH_OVERLAY_DEFAULT);
        }
        public void TapClose()
        {
            SessionManager.Instance.closeManutenzioneStraordinaria = true;
            Iview.ClosePage();
        }

        public void OnBackPressed()
        {
            SessionManager.Instance.closeManutenzioneStraordinaria = true;
        }
    }
}
