/*
 * Presents the plan-change confirmation screen. The constructor reads the title and description
 * from the app config's typConfermaPiano and keeps the chosen PlanDetail. Bind sends the texts and
 * then OnViewReady. SetBoxImage is called separately and forwards the plan's box image link, or an
 * empty string when the link is missing.
 */
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Subscription.Rest;
using static NewLoyalty.Subscription.Rest.ResponsePlanDetail;

namespace NewLoyalty.FornitureDetail.Presenter
{
    public class ConfermaCambioPianoPresenter
    {
        private string title;
        private string description;
        private string buttonTitle;
        private IConfermaCambioPiano iView;
        private PlanDetail planDetail;

        public ConfermaCambioPianoPresenter(IConfermaCambioPiano iView, PlanDetail planDetail)
        {
            this.iView = iView;

            // Read at construction, so the app config must be loaded before the presenter is
            // created.
            title = SessionManager.Instance.AppConfig.app.subscription.typConfermaPiano.title;
            description = SessionManager.Instance.AppConfig.app.subscription.typConfermaPiano.description;
            buttonTitle = "Torna alla fornitura";
            this.planDetail = planDetail;

        }

        public void Bind()
        {
            if (iView == null)
            {
                return;
            }

            iView.SetTitle(string.IsNullOrEmpty(title) ? string.Empty : title);
            iView.SetDescription(string.IsNullOrEmpty(description) ? string.Empty : description);
            iView.SetButtonTitle(string.IsNullOrEmpty(buttonTitle) ? string.Empty : buttonTitle);
            iView.OnViewReady();
        }

        public void SetBoxImage()
        {
            // planDetail is used directly here, so it must be non-null. A null or empty link
            // becomes string.Empty, so the view never receives null.
            if (!string.IsNullOrEmpty(planDetail.boxImageLink))
            {
                iView.SetBoxImage(planDetail.boxImageLink);
            }
            else
            {
                iView.SetBoxImage(string.Empty);
            }
        }

        /// <summary>
        /// Contract the confirmation view must implement, covering texts, the box image and the
        /// readiness signal.
        /// </summary>
        public interface IConfermaCambioPiano
        {
            void SetTitle(string title);
            void SetDescription(string description);
            void SetButtonTitle(string buttonTitle);
            void SetBoxImage(string imageBoxUrl);
            void OnViewReady();
        }
    }
}
