/*
 * Outcomes of an existence check: the matching identifier, or a state.
 */
namespace NewLoyalty.Enumerators
{
    public enum ExistsResultEnum
    {
        NONE,
        PERSONALID,
        EMAIL,
        PHONENUMBER,
        ERROR,
        EXIST,
        NOTEXIST,
        LEGACY,
        OFFLINE
    }
}
