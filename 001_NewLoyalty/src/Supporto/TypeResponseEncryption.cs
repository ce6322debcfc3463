/*
 * Encryption response outcome. OK is zero, so an unset value reads as OK.
 */
namespace NewLoyalty.Supporto
{
    public enum TypeResponseEncryption
    {
        OK,

        ERROR
    }

}
