/*
 * Declares the web-bill view. The presenter refreshes it from a model and starts activation,
 * change or revocation through a SalesForceContainer, and StatoBollettaWeb names the three states.
 */
using NewLoyalty.Account.ContattiEConsensi;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Dispositive.BollettaWeb
{
    public interface IBollettaWeb : IBaseView
    {
        void UpdateView(BollettaWebModel model);
        void AttivaBollettaWeb(SalesForceContainer container);
        void ModificaBollettaWeb(SalesForceContainer container);
        void RevocaBollettaWeb(SalesForceContainer container);

        void ClosePage();
    }

    public enum StatoBollettaWeb
    {
        Attivata,
        DaAttivare,
        Revoca
    }
}
