/*
 * Band kinds. fascia_giornaliera is zero, the default.
 */
namespace NewLoyalty.OreFree.MVP
{
    public enum TipoFascia
    {
        fascia_giornaliera,

        fascia_base
    }
}
