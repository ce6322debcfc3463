/*
 * Plan detail screen contract. The controller sets the title, subtitle, labels, button text and
 * time-slot text, shows the selected plan card, and ends on a thank-you or KO page.
 */
using System;
using NewLoyalty.Models.Alert;
using NewLoyalty.ScegliTu.Model;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.ScegliTu.Interface
{
    public interface IScegliTuDettaglioPiano : IBaseView
    {
        void SetTitleView(String title);

        void SetSubTitle(String subtitle);

        void SetTitleActivePlan(String title);

        void SetFooterLabel(String footerLabel);

        void SetTitleContinueButton(String title);

        void SetSelectedPlanCard(PianoScegliTu activePlan);

        void ShowTYPOrKOP(ThankYouModel model);

        void SetTimeSlotsText(String timeSlots);
    }
}
