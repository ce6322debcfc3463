/*
 * Downloads a bill PDF in the requested layout and returns its bytes, or null when no byte array
 * comes back. The layout chooses the query parameters and which analytics event is recorded. The
 * connector then fetches the file, and a download log record is sent to the server on every path,
 * marked OK only on success.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Models.Logs;
using NewLoyalty.Helper;
using NewLoyalty.Logging.Piattaforma;
using NewLoyalty.Enumerators;

namespace NewLoyalty.Utils.Core
{
	public static class DownloadService
	{
        /// <summary>
        /// bolletta must not be null. Only the log setup guards it with null-conditional reads,
        /// while every switch case and the IsRicevuta call dereference it directly.
        /// </summary>
        public static async Task<byte[]> DownloadPDFBolletta(TipoSectionDocumentoBolletta tipoPDF, Bolletta bolletta)
        {
            byte[] result = null;
            // Every dot becomes a slash, so a dotted emission date is logged in slashed form; a
            // null date stays null.
            string dataEmissioneFormatted = bolletta?.dataEmissione?.Replace(".", "/");
            PdfDownloadLog pdfLog = new PdfDownloadLog(bolletta?.NumFornitura, bolletta?.numeroDocumento, dataEmissioneFormatted, TipoSectionDocumentoBolletta.PDF_MULTIBILL);
            // These defaults survive only in the PDF_MULTIBILL and default cases, which never
            // overwrite them.
            ConstantAnalytics.TypeTrackFornitura typeTrackFornitura = ConstantAnalytics.TypeTrackFornitura.PDF_SINTESI;
            ConstantAnalytics.Subscription subscription = ConstantAnalytics.Subscription.actionSintesi;
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            string relativePath = "";
            bool isIniSeller = false;

            switch (tipoPDF)
            {
                // Here the invoice number comes from Plico instead of numeroDocumento, while the
                // document type BS is the same as in the PDF_SINTESI case.
                case TipoSectionDocumentoBolletta.PDF_MULTIBILL:
                    queryParams = new Dictionary<string, string>
                    {
                        { "numFornitura", bolletta.NumFornitura },
                        { "numeroFattura", bolletta.Plico },
                        { "dataEm", bolletta.dataEmissione?.Replace(".", "/") },
                        { "tipoDocumento", "BS" },
                        { "canale", "M" },
                        { "queryDesc", "path" }
                    };              
                    break;
                case TipoSectionDocumentoBolletta.PDF_SINTESI:
                    queryParams = new Dictionary<string, string>
                    {
                        { "numFornitura", bolletta.NumFornitura},
                        { "numeroFattura", bolletta.numeroDocumento },
                        { "dataEm", bolletta.dataEmissione?.Replace(".", "/") },
                        { "tipoDocumento", "BS" },
                        { "canale", "M" },
                        { "queryDesc", "path" }
                    };
                    typeTrackFornitura = ConstantAnalytics.TypeTrackFornitura.PDF_SINTESI;
                    subscription = ConstantAnalytics.Subscription.actionSintesi;
                    isIniSeller = true;
                    break;
                case TipoSectionDocumentoBolletta.PDF_DETTAGLIO:
                    queryParams = new Dictionary<string, string>
                    {
                        { "numFornitura", bolletta.NumFornitura},
                        { "numeroFattura", bolletta.numeroDocumento },
                        { "dataEm", bolletta.dataEmissione?.Replace(".", "/") },
                        { "tipoDocumento", "BD" },
                        { "canale", "M" },
                        { "queryDesc", "path" }
                    };
                    typeTrackFornitura = ConstantAnalytics.TypeTrackFornitura.PDF_DETTAGLIO;
                    subscription = ConstantAnalytics.Subscription.actionDettaglio;
                    isIniSeller = true;
                    break;
                // Any layout not listed asks for document type BU and keeps the default analytics
                // values.
                default:
                    queryParams = new Dictionary<string, string>
                    {
                        { "numFornitura", bolletta.NumFornitura},
                        { "numeroFattura", bolletta.numeroDocumento },
                        { "dataEm", bolletta.dataEmissione?.Replace(".", "/") },
                        { "tipoDocumento", "BU" },
                        { "canale", "M" },
                        { "queryDesc", "path" }
                    };
                    break;
            }

            // The subscription event fires only for a receipt in the PDF_SINTESI or PDF_DETTAGLIO
            // layout. All other combinations record the root supply action, which is PDF_SINTESI
            // for PDF_MULTIBILL and for unlisted layouts.
            if (bolletta.IsRicevuta() && isIniSeller)
                ConstantAnalytics.TracciaSubscription(subscription);
            else
                ConstantAnalytics.RootFornitureAction(typeTrackFornitura);

            BaseResponse responsePDF =  await Connector.Instance.DownloadPdfAsync(queryParams, relativePath, TypeRequest.AutomaticShowAlert);

            // A null response, null data or any payload that is not a byte array leaves result
            // null and the log outcome unset.
            if (responsePDF != null && responsePDF.Data != null && responsePDF.Data is byte[])
            {
                responsePDF.Data = (byte[])responsePDF.Data;
                pdfLog.esito = "OK";
                result = responsePDF.Data as byte[];
            }

            //RICEZIONE LOG 11
            GWLogInteractor.LogToServer(pdfLog.ToString(), GWLogTypes.DOWNLOAD_PDF);
            return result;
        }

	}
}
