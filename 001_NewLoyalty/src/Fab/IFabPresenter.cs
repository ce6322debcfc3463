/*
 * Fab presenter contract: a tap that carries a FabState, and disposal.
 */
namespace NewLoyalty.Fab
{
    public interface IFabPresenter
    {
        void FabDispose();
        void FabTap(FabState type);
    }
}
