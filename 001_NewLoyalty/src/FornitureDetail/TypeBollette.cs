/*
 * Bill list row kinds, from STORICO (0, the default) to HEADER (3).
 */
namespace NewLoyalty.FornitureDetail
{
    public enum TypeBollette
    {
        STORICO, 
        DETAIL, 
        PLACEHOLDER, 
        HEADER
    }
}
