using NewLoyalty.Utils.Core;

namespace NewLoyalty.Tour
{
    /// <summary>
    /// Onboarding tour view; the steps come from TourPresenter.GetModels.
    /// </summary>
    public interface ITourView : IBaseView
    {
        void PopulateView();
    }
}
