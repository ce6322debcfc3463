/*
 * Wraps two POST calls made through the shared Connector: loyalty enrollment with an email, and
 * fetching the user's contact info. LoyEnroll builds a request with the acceptance flag set to
 * true and lets the connector show alerts itself. GetContact sends the app version and asks for
 * manual alerts. As a side effect, it copies any returned contacts into SessionManager before
 * returning the response. IscrizioneLoyaltyPresenter calls GetContact to prefill the email and
 * calls LoyEnroll when the user submits.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Enumerators;
using NewLoyalty.Home.Rest;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Loyalty.Iscrizione.Presenter;
using NewLoyalty.Account.Model;
using NewLoyalty.Managers;
using NewLoyalty.Models.Rest;
using NewLoyalty.Helper.Boot;

namespace NewLoyalty.Loyalty.Iscrizione.Interactor
{
    public class InteractorCouponBenvenuto
    {
        public InteractorCouponBenvenuto()
        {
        }

        /// <summary>
        /// acceptanceFlag is hard-coded to true, so the request carries no choice from the user
        /// beyond the email.
        /// </summary>
        private LoyEnrollRequest CreateRequest(string email)
        {
            LoyEnrollRequest request = new LoyEnrollRequest()
            {
                Content = new LoyEnrollRequest.DataContent()
                {
                    acceptanceFlag = true,
                    subscriptionEmail = email
                }
            };
            return request;
        }

        /// <summary>
        /// Sent to the FEINTEGRATION service in AutomaticShowAlert mode, so the connector reports
        /// failures itself. Callers then only check the type of the returned Data.
        /// </summary>
        public async Task<BaseResponse> LoyEnroll(string email)
        {
            return await Connector.Instance.PostRequestAsync<LoyEnrollResponse>(
                                                "v1/loyenroll",
                                                CreateRequest(email),
                                                MicroservicesNames.FEINTEGRATION,
                                                TypeRequest.AutomaticShowAlert,
                                                1000
                                            );
        }

        /// <summary>
        /// Static, so the presenter calls it without holding an instance.
        /// </summary>
        public static async Task<BaseResponse> GetContact()
        {
            // app version
            var appVMgr = Helper.Boot.ServiceBoot.Instance.GetVersionManager;

            var request = new GetContactModelRequest
            {
                Content = new GetContactModelRequest.DataContent()
                {
                    AppVer = appVMgr.GetVersion()
                }
            };

            var response = await Connector.Instance.PostRequestAsync<GetContactResponse>(
                                                    "v1/getcontattiinfo",
                                                    request,
                                                    MicroservicesNames.PROFILE,
                                                     TypeRequest.ManualShowAlert, 1000
                                                 );
            // A null connector result is replaced with BaseResponse.DefaultResponse(), and session
            // contacts are left untouched.
            if (response == null)
            {
                return BaseResponse.DefaultResponse();
            }

            if (response.Data != null)
            {

                // Session contacts are overwritten only when Data is a GetContactResponse with
                // non-null contatti. Otherwise the previous session value stays.
                if (response.Data is GetContactResponse)
                {
                    var check = (response.Data as GetContactResponse);
                    if (check != null)
                    {
                        if (check.contatti != null)
                        {
                            SessionManager.Instance.contatti = check.contatti;
                        }
                    }
                }
            }

            // The whole response is returned, so callers test the type of Data themselves.
            return response;
        }
    }
}
