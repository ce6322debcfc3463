/*
 * Push list row kinds, from STORICO (0) to ITEM_LIST (5).
 */
namespace NewLoyalty.FornitureDetail
{
    public enum TypePushNotfication
    {
        STORICO, 
        PLACEHOLDER,
        HEADER,
        FIRST_PUSH,
        IS_LOADING,
        ITEM_LIST
    }
}
