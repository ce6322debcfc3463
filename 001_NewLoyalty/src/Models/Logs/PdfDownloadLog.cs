/*
 * Log line for a bill document download. It formats supply, document number, issue date, a short
 * type code and the outcome.
 */
using System;
using NewLoyalty.Bollette.Model;
namespace NewLoyalty.Models.Logs
{
 public class PdfDownloadLog
 {
   /// <summary>
   /// ToString fills these placeholders in order. Unset fields, as after the parameterless
   /// constructor, print as empty text.
   /// </summary>
   private static string LogFormat = "numFornitura={0},numeroDocumento={1},dataEmissione={2},tipo={3},esito={4}";
   private string numFornitura;
   private string numeroDocumento;
   private string dataEmissione;
   private string tipo;
   public string esito {get; set;}
   public PdfDownloadLog()
   {
   }
   public PdfDownloadLog(string numFornitura, string numeroDocumento, string dataEmissione, TipoSectionDocumentoBolletta tipo)
   {
     this.numFornitura = numFornitura;
     this.numeroDocumento = numeroDocumento;
     this.dataEmissione = dataEmissione;
     this.tipo = GetValueForServices(tipo);
     // The outcome starts as "KO" until a caller assigns esito.
     this.esito = "KO";
   }
    public override string ToString()
   {
     return string.Format(LogFormat, numFornitura, numeroDocumento, dataEmissione, tipo, esito);
   }
   /// <summary>
   /// Maps the document type to a service code, e.g. PDF_SINTESI gives "BS". Any type not listed
   /// gives "BU".
   /// </summary>
   private string GetValueForServices(TipoSectionDocumentoBolletta Type)
   {
     switch(Type)
     {
       case TipoSectionDocumentoBolletta.HTML_RICEVUTA:
         return "S";
       case TipoSectionDocumentoBolletta.PDF_DETTAGLIO:
         return "BD";
       case TipoSectionDocumentoBolletta.PDF_SINTESI:
         return "BS";
       case TipoSectionDocumentoBolletta.PDF_MULTIBILL:
         return "MB";
       default:
         return "BU";
     }
   }
 }
}
