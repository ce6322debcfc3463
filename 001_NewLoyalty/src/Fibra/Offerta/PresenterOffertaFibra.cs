/*
 * Builds the fiber offer screen. OnViewReady records an analytics event, reads a preview from the
 * shared InteractorFibra instance, and pushes the header, the button texts, the address button's
 * visibility and the promo list to the view. If any step throws, it pushes empty placeholders
 * instead. TapButton is throttled through ClickManager and routes each tap to close, to the web
 * flow inherited from FibraBasePresenter, or to the coverage check.
 */
using System.Collections.Generic;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Utils;

namespace NewLoyalty.Fibra.Offerta
{
    public class PresenterOffertaFibra : FibraBasePresenter
    {
        private readonly InterfaceOffertaFibra Iview;
        private readonly InteractorFibra Interactor;

        public PresenterOffertaFibra(InterfaceOffertaFibra Iview) : base(Iview)
        {
            this.Iview = Iview;
            Interactor = InteractorFibra.Instance;
        }

        public void OnViewReady()
        {
            try
            {
                // Tracked before the fetch, so the event is recorded even when reading the preview
                // throws and the catch branch runs.
                ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.VerificaCopertura);
                PreviewFibra previewFibra = Interactor.GetPreviewFibra();
                Iview?.SetHeader(
                    previewFibra.title,
                    previewFibra.desc,
                    previewFibra.img,
                    previewFibra.imgBackground);

                Iview?.SetFornitureButton(
                    previewFibra.fornitureButton);

                Iview?.SetIndirizzoButton(
                    previewFibra.indirizzoButton);

                Iview?.SetVisibilityIndirizzoButton(
                    previewFibra.fornitureButtonVisibility);

                Iview?.SetListPromo(
                    previewFibra.offerte);
            }
            catch (System.Exception e)
            {
                Logger.Log(e);
                // The fallback keeps the screen drawable: empty texts, a fixed hex color string in
                // the background slot, a hidden address button and an empty promo list.
                Iview?.SetHeader(string.Empty, string.Empty, string.Empty, "#E5E5E5");
                Iview?.SetFornitureButton(string.Empty);
                Iview?.SetVisibilityIndirizzoButton(false);
                Iview?.SetIndirizzoButton(string.Empty);
                Iview?.SetListPromo(new List<OffertaFibra>());
            }
        }

        public void TapButton(TypeButton tap)
        {
            // Repeated taps rejected by ClickManager for this presenter's string key are ignored
            // before any branch runs.
            if (!ClickManager.CanClick(ToString())) return;

            switch (tap)
            {
                case TypeButton.CLOSE:
                    Iview.GoToClose();
                    break;

                case TypeButton.FORNITURE:
                    // When the disservice check returns true, the tap stops here, and the handler
                    // passed in sends the user to support.
                    if (Functionality.DisserviceControlAndWarning("fibraWeb", true, (sender, e) => Iview.GoToSupport())) break;

                    // The task is not awaited; its continuation logs once the task ends, whether
                    // it succeeded or faulted.
                    GoToFibraWeb(() =>
                    {
                    }).ContinueWith((arg) => Logger.Log("Eseguito"));
                    break;

                case TypeButton.INDIRIZZO:
                    Iview.GoToVerificaCopertura();
                    break;
            }
        }

        public void TracciaAperturaAdesione()
        {
            ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.AccessoFormAttivazione);
        }
    }
}
