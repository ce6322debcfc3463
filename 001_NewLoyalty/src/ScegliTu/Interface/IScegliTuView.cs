/*
 * Plan selection screen contract. The controller fills the active plan and the list of activatable
 * plans with titles and colours, highlights a cell by index, and styles the continue button. It
 * then opens the detail view for a plan and POD or shows an alert.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Models.Alert;
using NewLoyalty.ScegliTu.Model;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.ScegliTu.Interface
{
    public interface IScegliTuView : IBaseView
    {
        void SetTitleView(String title);

        void SetSubTitle(String subtitle);

        /// <summary>
        /// The button's enabled state and its alpha are set together, so a disabled look and a
        /// disabled state can be set in one call.
        /// </summary>
        void EnableContinueButton(Boolean enable, Double alpha);

        void SetFooterLabel(String footerLabel);

        void GoToDetailView(PianoScegliTu model, String pod);

        /// <summary>
        /// index points into the list last passed to SetActivablePlan, and hexCode is a colour
        /// string.
        /// </summary>
        void SetBorderColorCell(Int32 index, String hexCode);

        void ShowAlert(ConfermaModel confermaModel);

        void SetTitleActivablePlan(String title);

        void SetTitleActivePlan(String title);

        void SetActivePlan(PianoScegliTu activePlan, String hexColorBackground);

        void SetActivablePlan(List<PianoScegliTu> activablePlanList);

        void SetColorContinueButton(String hexColor);
        void SetTitleContinueButton(String title);
    }
}
