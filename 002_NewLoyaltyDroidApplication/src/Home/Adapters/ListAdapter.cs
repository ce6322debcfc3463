/*
 * Delegate that a list calls to ask for a drag to start on the given row holder.
 */
using AndroidX.RecyclerView.Widget;
namespace NewLoyalty.Droid.Application.Home.Adapters
{
    public delegate void StartDragListener(RecyclerView.ViewHolder holder);
}
