using System;
using AndroidX.Fragment.App;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Home;
using NewLoyalty.Home.Enums;
using NewLoyalty.Utils;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// Navigation of the supply detail to the screens it opens.
    /// </summary>
    public class DettaglioFornituraService
    {
        private EventHandler backStackChanged;

        public void IBackhelperDetail(FragmentActivity activity, DettaglioFornituraFragment fragment)
        {
            backStackChanged = BaseFragment.RefreshOnBackStackChange(activity, fragment, backStackChanged);
        }

        /// <summary>
        /// The bill archive of the account opens over the detail, in the supplies tab.
        /// </summary>
        public void GoToStoricoBollette(FragmentActivity activity, string contoContrattuale, string codiceFornitura, string commodity, bool isFibra, bool isSubscription)
        {
            PushFragmentInTab(activity, StoricoBolletteFragment.CreateInstance(contoContrattuale, codiceFornitura, commodity, isFibra, isSubscription), Tabs.FORNITURE);
        }

        /// <summary>
        /// The bill detail opens from the home screen, the same way a notification opens it.
        /// </summary>
        public void GoToDettaglioBolletta(FragmentActivity activity, Bolletta bolletta)
        {
            (activity as HomeActivity)?.GoToDettaglioBolletta(bolletta);
        }

        /// <summary>
        /// The supply's payment method opens over the detail, in the supplies tab.
        /// </summary>
        public void GoToLandingModalitaPagamento(FragmentActivity activity, Card card)
        {
            PushFragmentInTab(activity, LandingModPagFragment.CreateInstance(card), Tabs.FORNITURE);
        }

        public void PushFragmentInTab(FragmentActivity activity, Fragment fragment, Tabs tab)
        {
            (activity as BaseActivity)?.PushFragmentInTab(fragment, tab);
        }
    }
}
