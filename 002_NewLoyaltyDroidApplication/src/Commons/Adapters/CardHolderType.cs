/*
 * Names five card holder kinds, numbered zero to four in declaration order.
 */
namespace NewLoyalty.Droid.Application.Commons.Adapters
{
    internal enum CardHolderType
    {
        IsRvc,
        Forniture,
        FornitureSubscription,
        FornitureSmall,
        Special,
    }
}
