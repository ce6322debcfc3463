/*
 * Loads the contact data for the contacts screen by awaiting InteractorCouponBenvenuto.GetContact
 * and returning its BaseResponse unchanged.
 */
using System.Threading.Tasks;
using NewLoyalty.Loyalty.Iscrizione.Interactor;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Account.ContattiEConsensi
{
    public class ContattiEConsensiInteractor
    {
        public ContattiEConsensiInteractor()
        {
        }

        public async Task<BaseResponse> GetContact()
        {
            return await InteractorCouponBenvenuto.GetContact();
        }
    }
}
