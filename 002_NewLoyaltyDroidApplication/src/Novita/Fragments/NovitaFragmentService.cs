using Android.Content;
using AndroidX.Fragment.App;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Fibra.Activity;

namespace NewLoyalty.Droid.Application.Novita.Fragments
{
    /// <summary>
    /// Navigation of the news page to the screens it opens.
    /// </summary>
    public class NovitaFragmentService
    {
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
