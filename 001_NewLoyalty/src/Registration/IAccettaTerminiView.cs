/*
 * Terms-acceptance view. Besides IBaseView, it carries every ICheckMissingDate navigation member.
 * It adds email registration, a list of general conditions, and starting the complete-profile flow
 * with a StatiLegacy.
 */
using System.Collections.Generic;
using NewLoyalty.Login;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Registration
{
    public interface IAccettaTerminiView : IBaseView, ICheckMissingDate
    {
        void OpenRegistrazioneEmail();

        void LoadCondizioniGenerali(List<CondizioniGenerali> list);

        void GoToStartCompleteProfileFLow(StatiLegacy statiLegacy);
    }
}
