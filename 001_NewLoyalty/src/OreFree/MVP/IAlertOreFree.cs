/*
 * Alert screen contract for OreFree. It can close or go back, open the base-band edit with a
 * model, replace its model, jump to lead consents, or request an in-app review.
 */
using NewLoyalty.OreFree.MVP.Models;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.OreFree.MVP
{
    public interface IAlertOreFree: IBaseView
    {
        void ClosePage();

        void BackAndClose();

        void MostraModificaFasciaBase(ModelGestioneOreFree model);

        void UpdateModel(AlertOreFree model);

        void BackAndGoToLeadConsensati();

        void InAppReview();
    }
}
