/*
 * Registration kinds. PrimaRegistrazione is the zero default.
 */
namespace NewLoyalty.Registration
{
    public enum TipoRegitrazione
    {
        PrimaRegistrazione,
        CompletaDatiMancanti,
        CompletaConsensi,
        RettificaNumero
    }
}
