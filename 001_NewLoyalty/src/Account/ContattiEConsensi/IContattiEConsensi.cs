/*
 * Declares the view contract for the contacts-and-consents page: starting a contact change from a
 * SalesForceContainer, showing loaded contact data, and closing.
 */
using NewLoyalty.Account.ContattiEConsensi;
using static NewLoyalty.Account.Model.GetContactResponse;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Account.ContattiEConsensi
{
    public interface IContattiEConsensi : IBaseView
    {
        void ModificaContatti(SalesForceContainer container);

        void GetContact(Contact contatti);

        void ClosePage();
    }
}
