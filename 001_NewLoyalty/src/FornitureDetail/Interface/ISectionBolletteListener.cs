/*
 * Bill-section callbacks: open the detail of a Bolletta, or GoToGestisciOreFree.
 */
using NewLoyalty.Bollette.Model;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.FornitureDetail.Interface
{
    public interface ISectionBolletteListener : IBaseView
    {
        void GoToDettaglioBolletta(Bolletta bolletta);

        void GoToGestisciOreFree();
    }
}
