/*
 * Passes the home loyalty call through to the shared BackgroundRequest singleton and hands its
 * awaited response back to the caller.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Models;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Rest;
using Newtonsoft.Json;

namespace NewLoyalty.Loyalty.Home {
    public class HomeLoyaltyInteractor {
        
        public HomeLoyaltyInteractor() {
        }
        
        #region Public methods
                
        public async Task<HomeLoyaltyResponse> CallHpLoy()
        {
            // A null result goes back to the caller as null, so callers must check for it.
            HomeLoyaltyResponse response = await BackgroundRequest.Instance.CallHpLoy();
            if (response != null)
            {
                return response;
            }

            return null;
        }
        #endregion
    }
    }
