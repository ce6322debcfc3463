/*
 * Two operation kinds. MIGRAZIONE is zero, so an unset value is MIGRAZIONE.
 */
namespace NewLoyalty.Models.Merge
{
    public enum TipoOperation
    {

        MIGRAZIONE,

        MERGE
        
    }
}
