/*
 * Builds a CambioPianoScegliTu request from four caller strings, with the channel fixed to "APP",
 * and posts it to "v1/cambioPianoScegliTu" through the shared Connector. One lazily created
 * instance serves all callers. A null reply is replaced by a default response.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.ScegliTu.Model;
using NewLoyalty.Enumerators;
using NewLoyalty.Proxy;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.ScegliTu
{
    public class ScegliTuInteractor
    {
        static ScegliTuInteractor instance;

        public static ScegliTuInteractor Instance
        {
            get
            {
                // The instance is created on first access and returned on every later access.
                if (instance == null)
                {
                    instance = new ScegliTuInteractor();
                }
                return instance;
            }
        }

        public async Task<BaseResponse> CambioPianoScegliTu(string codiceFornitura, string stepProcesso, string cf, string idPiano)
        {
            var request = new CambioPianoScegliTuRequest()
            {
                content = new CambioPianoScegliTuRequest.DataContent
                {
                    numeroUtente = codiceFornitura,
                    stepProcesso = stepProcesso,
                    cf = cf,
                    idPiano = idPiano,
                    canale = "APP"
                }
            };

            // The numeric argument is 1500 when the service pointer is Mock and 5000 otherwise.
            BaseResponse response = await Connector.Instance.PostRequestAsync<CambioPianoScegliTuResponse>("v1/cambioPianoScegliTu", request, MicroservicesNames.FEINTEGRATION, TypeRequest.ManualShowAlertWithStatus, Helper.Constants.TYPE_SERVICE_POINTER == Helper.BasePointerService.Mock ? 1500 : 5000, null, null);
            if (response != null)
            {
                return response;
            }

            // Reached only when the post returned null.
            return BaseResponse.DefaultResponse();
        }
    }
}
