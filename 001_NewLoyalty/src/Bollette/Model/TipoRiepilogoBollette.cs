/*
 * Row kinds for instalment lists and for instalment-bill summaries.
 */
namespace NewLoyalty.Bollette.Model
{
    public enum TypeRata
    {
        HEADER,
        DETAIL
    }

    public enum TypeRiepilogoBollette
    {
        DETAIL,
        SEPARATOR,
        TOTALE_PIANO
    }
}
