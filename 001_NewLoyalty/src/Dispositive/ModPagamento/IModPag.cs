/*
 * Declares the payment-method view and its four possible actions. StartSiaDomiciliazione receives
 * the card, the feasibility response, the action, a flag for changing an existing debit, and the
 * payment type.
 */
using NewLoyalty.Forniture.Model;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Dispositive.ModPagamento
{
    public enum ActionPayment
    {
        DOMICILIAZIONE_SIA,
        PAGAMENTO_SIA,
        OPEN_SALES_FORCE,
        QR_CODE_SIA

    }
    public interface IModPag : IBaseView
    {
        void UpdateView(ModPagModel model);
        void StartSaleforce(SalesForceContainer container);
        void StartSiaDomiciliazione(Card card, FattibilitaMMPResponse responseFattMMP, ActionPayment action,bool isModificaDom,PaymentType paymentType);

    }
}
