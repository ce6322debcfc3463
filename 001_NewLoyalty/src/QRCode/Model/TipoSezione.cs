/*
 * Section kinds for the history list. HEADER is the zero default.
 */
namespace NewLoyalty.QRCode.Model
{
    public enum TipoSezione
    {
        HEADER,

        ROW,

        LINE,

        SPACE
    }
}
