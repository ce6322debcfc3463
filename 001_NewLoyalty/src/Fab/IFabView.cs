/*
 * Fab view contract; each operation returns a bool, and SetHandlerFab takes an Action callback.
 */
using System;
namespace NewLoyalty.Fab
{
    public interface IFabView
    {
        bool DragFab(FabState fabType);
        bool RemoveFab();
        bool SetHandlerFab(Action action);
        bool GoToSection(FabState fabType);
    }
}
