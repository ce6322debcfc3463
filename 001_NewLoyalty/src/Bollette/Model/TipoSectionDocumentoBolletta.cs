/*
 * Bill document kinds: summary, detail and multi-bill PDFs, HTML receipt.
 */
namespace NewLoyalty.Bollette.Model
{
    public enum TipoSectionDocumentoBolletta
    {
        PDF_SINTESI,
        PDF_DETTAGLIO,
        HTML_RICEVUTA,
        PDF_MULTIBILL,
        DEFAULT
    }
}
