/*
 * FAQ list view. The using static directive brings the FAQ type in from AppConfig.
 */
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Supporto
{
    public interface IFaq : IBaseView
    {
        void GoToFaqDetail(FAQ faq);
    }
}
