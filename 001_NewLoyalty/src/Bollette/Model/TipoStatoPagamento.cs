/*
 * Payment states of a bill, covering paid, cancelled, direct-debited, refunded, instalment, due
 * and in-progress cases.
 */
namespace NewLoyalty.Bollette.Model
{
    public enum TipoStatoPagamento
    {
        Pagata,
        Bolletta_Annulata,
        Domiciliata_CCP,
        Domiciliata_CCB,
        Domiciliata_CCr,
        Rimborsata,
        Non_Pagabile_Online,
        Rateizzata,
        Da_Pagare,
        Da_Rimborsare,
        Nulla_Da_Pagare,
        In_Pagamento
    }
}
