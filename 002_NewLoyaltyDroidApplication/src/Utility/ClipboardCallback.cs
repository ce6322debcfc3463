/*
 * An action-mode callback that returns false from OnCreateActionMode. On Android this stops the
 * action mode from starting, so the text-selection menu does not appear for a view that uses this
 * callback.
 */
using Android.Views;

namespace NewLoyalty.Droid.Application.Utility
{
    public class ClipboardCallback : Java.Lang.Object, ActionMode.ICallback
    {
        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            return false;
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }

        public void OnDestroyActionMode(ActionMode mode)
        {
        }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }
    }
}
