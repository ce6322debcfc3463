/*
 * Asks the version microservice whether this app build is current. CreateRequest fills a
 * CheckVersionRequest from the ServiceBoot version manager and device info plus the caller's
 * config version. GetVersionResult posts it to "v2/check" and returns the inner
 * CheckVersionResponse when the reply has one, otherwise the connector's own response, or a
 * default one after an exception.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Utils;

namespace NewLoyalty.CheckVersion
{
    public class CheckVersionInteractor : BaseInteractor
    {
        /// <summary>
        /// Reads the version and device values through ServiceBoot at call time, so ServiceBoot
        /// must be set up before the first check.
        /// </summary>
        private CheckVersionRequest CreateRequest(int appConfigVersion)
        {
            IAppVersionManager appVersionManager = ServiceBoot.Instance.GetVersionManager;
            var GetDevice = ServiceBoot.Instance.GetDevice;
            var shareManager = ServiceBoot.Instance.GetShareSettings;
            var request = new CheckVersionRequest();

            request.Content = new CheckVersionRequest.DataContent
            {
                AppVersion = appVersionManager.GetVersion(),
                So = GetDevice.OS,
                IdDispositivo = GetDevice.ID,
                Provenienza = GetDevice.FROM,
                Device = GetDevice.Device
            };

            request.Content.appConfigVersion = appConfigVersion;

            return request;
        }

        public async Task<BaseResponse> GetVersionResult(int appConfigVersion)
        {
            try
            {
                var request = CreateRequest(appConfigVersion);
                var response = await Connector.Instance.PostRequestAsync<CheckVersionResponse>("v2/check", request, MicroservicesNames.VERSION, TypeRequest.AutomaticShowAlert);
                // A typed payload returns the inner CheckVersionResponse. A null from the
                // connector is returned as is, and only a thrown exception leads to
                // DefaultResponse.
                if (response != null && response.Data != null && response.Data is CheckVersionResponse)
                {
                    var result = (CheckVersionResponse)response.Data;
                    // Special-case replies carry their status on the wrapper, so it is copied onto
                    // the result and flagged there for callers that only see the result.
                    if (response.IsSpecialCase())
                    {
                        result.Status = response.Status;
                        result.Status.isSpecialCase = true;
                    }
                    return result;
                }

                return response;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return BaseResponse.DefaultResponse();
        }

        public CheckVersionInteractor()
        {

        }
    }
}
