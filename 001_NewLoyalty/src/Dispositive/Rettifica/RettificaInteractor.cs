/*
 * Declares an interactor for the rettifica flow that holds no state and whose only member is an
 * empty constructor.
 */
using NewLoyalty.Helper.Boot;
using NewLoyalty.Models;
using NewLoyalty.Managers;
using NewLoyalty.Models.Rest;
using NewLoyalty.Proxy;
using NewLoyalty.Utils;
using NewLoyalty.Enumerators.Dispositive;
using NewLoyalty.Models.Dispositive;

namespace NewLoyalty.Dispositive.Rettifica
{
    public class RettificaInteractor
    {
        public RettificaInteractor()
        {
        }
    }
}
