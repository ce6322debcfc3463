/*
 * Payment methods; NONE is 4, while default(PaymentType) is BOLLETTINO.
 */
namespace NewLoyalty.Forniture.Model
{
    public enum PaymentType
    {
        BOLLETTINO,
        CONTO_BANCARIO,
        CARTA_CREDITO,
        PAYPAL,
        NONE
    }
}
