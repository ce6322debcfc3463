/*
 * Callback raised when a Sia payment succeeds.
 */
namespace NewLoyalty.Sia.Interfaces
{
    public interface ISiaPaymentResult
    {
        void SiaPaymentWasSuccessful();
    }
}
