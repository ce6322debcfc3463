/*
 * Object-type tags; CARD is the only member.
 */
namespace NewLoyalty.Enumerators
{
    public enum EnumObjectType
    {
        CARD
    }
}
