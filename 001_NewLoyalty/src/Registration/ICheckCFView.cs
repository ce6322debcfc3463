/*
 * Tax-code check view, with ICheckMissingDate navigation plus create-CF, choose-password and
 * reload.
 */
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration
{
    public interface ICheckCFView : IBaseView, ICheckMissingDate
    {
        void GoToCreaCF();

        void GoToScegliPassword();

        void ReloadPage();
    }
}
