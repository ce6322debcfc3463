using System;
using Android.Content;
using AndroidX.Fragment.App;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Fibra.Activity;
using NewLoyalty.Utils;

namespace NewLoyalty.Droid.Application.Home.Fragments
{
    /// <summary>
    /// Navigation of the supplies page to the screens it opens.
    /// </summary>
    public class FornitureFragmentService
    {
        private EventHandler backStackChanged;

        public void IBackhelperForniture(FragmentActivity activity, FornitureFragment fragment)
        {
            backStackChanged = BaseFragment.RefreshOnBackStackChange(activity, fragment, backStackChanged);
        }

        public void GoToIscrizioneLoyalty(FragmentActivity activity)
        {
            (activity as BaseActivity)?.GoToIscrizioneLoyalty();
        }

        /// <summary>
        /// The page that puts the supply cards in order; the supplies page reloads when it shows again.
        /// </summary>
        public void GoToOrdinamentoForniture(FragmentActivity activity)
        {
            activity?.StartActivity(new Intent(activity, typeof(OrderActivity)));
            (activity as BaseActivity)?.OverridePendingTransitionWithSlide();
        }

        /// <summary>
        /// Assistance is the call-back request for a new supply (AssistenzaActivity, PresenterAssistenza).
        /// </summary>
        public void GoToAssistenza(FragmentActivity activity)
        {
            if (activity == null)
            {
                return;
            }
            activity.StartActivity(new Intent(activity, typeof(AssistenzaActivity)));
            (activity as BaseActivity)?.OverridePendingTransitionWithSlide();
        }

        /// <summary>
        /// The fibre offer (OffertaFibraActivity), from which the coverage check of an address starts.
        /// </summary>
        public void GoToPromoFibra(FragmentActivity activity)
        {
            if (activity == null)
            {
                return;
            }
            activity.StartActivity(new Intent(activity, typeof(OffertaFibraActivity)));
            (activity as BaseActivity)?.OverridePendingTransitionWithSlide();
        }
    }
}
