/*
 * Requests a bill PDF through the shared connector. DownloadPdf turns the document kind into a
 * two-letter service code with GetValueForServices. It passes that code, with the supply number,
 * invoice number and issue date, to Connector.Instance.DownloadPdfAsync, asking it to show alerts
 * by itself. The connector's response goes back to the caller. CreateRequestPeriodo separately
 * builds a period request stamped with the app version read from the boot service.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Bollette.Interactor
{
    public class DettaglioBollettaInteractor : BaseInteractor
    {
        #region Private Method

        /// <summary>
        /// Maps the document kind to the service code: "BS" summary, "BD" detailed, any other
        /// kind falls through to "BU", so a new enum value silently gets the utility version.
        /// </summary>
        private string GetValueForServices(TipoSectionDocumentoBolletta Type)
        {
            switch (Type)
            {
                case TipoSectionDocumentoBolletta.PDF_SINTESI:
                    return "BS";
                case TipoSectionDocumentoBolletta.PDF_DETTAGLIO:
                    return "BD";
                default:
                    return "BU";
            }
        }

        #endregion

        #region Method Block

        /// <summary>
        /// The default response is replaced by the awaited connector result, which may be null as
        /// the check below allows, so callers must handle a null response as well as a Data that is
        /// not a byte array.
        /// </summary>
        public async Task<BaseResponse> DownloadPdf(string NumFornitura, string NumeroFattura, string DataEmissione, TipoSectionDocumentoBolletta TipoDocumento)
        {
            BaseResponse response = BaseResponse.DefaultResponse();

            string valueType = GetValueForServices(TipoDocumento);

            Dictionary<string, string> parameteres = new Dictionary<string, string>();
            parameteres.Add("NumFornitura", NumFornitura);
            parameteres.Add("NumeroFattura", NumeroFattura);
            parameteres.Add("DataEmissione", DataEmissione);
            parameteres.Add("Value", valueType);

            response = await Connector.Instance.DownloadPdfAsync(NumFornitura, NumeroFattura, DataEmissione, valueType,TypeRequest.AutomaticShowAlert);

            if (response != null && response.Data != null && response.Data is byte[])
                response.Data = (byte[])response.Data;

            return response;
        }

        PeriodoRequest CreateRequestPeriodo(string tipoDocumento, string numePosRata, string numeroDocumento)
        {
            // GetVersion is called on the manager without a null check, so ServiceBoot must
            // already supply a version manager when this runs.
            IAppVersionManager manager = ServiceBoot.Instance.GetVersionManager;

            return new PeriodoRequest
            {
                content = new PeriodoRequest.DataContent()
                {
                    AppVer = manager.GetVersion(),
                    TipoDocumento = tipoDocumento,
                    numeroPosizioneRata = numePosRata,
                    NumeroDocumento = numeroDocumento
                }
            };
        }

        #endregion

    }
}
