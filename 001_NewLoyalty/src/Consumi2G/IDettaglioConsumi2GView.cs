/*
 * Declares the 2G consumption detail view. It holds monthly and hourly graphs with their arrows
 * and labels, a calendar CTA and month button, and an informational card. It also shows alerts and
 * a loader and navigates to support, the disservice overlay and the calendar.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NewLoyalty.Consumi2G.Model;
using NewLoyalty.Models.Alert;

namespace NewLoyalty.Consumi2G
{
    public interface IDettaglioConsumi2GView
    {
        void SetTitle(string title);

        void SetDescription(string description);

        void OnBindReady();

        void SetCalendarModel(string currentMonth);

        void ShowAlert(ConfermaModel confermaModel);

        void Loader(bool isShow);

        void SetMonthlyConsumption(List<Consumi2GMensile> consumi2GMensili);

        void ShowCTACalendar(string title);

        void SetMonthLabel(string day, bool isSmall);

        void LoadHourGraph(List<Consumi2GOrari> lists, string dayConsumption);

        void EnableArrowLeft(bool enable);

        void EnableArrowRight(bool enable);

        void LoadMonthGraph(List<Consumi2GMensile> consumiMensili);

        void EnableMonthButton(bool isEnable);

        void SetVisibilityCTACalendar(bool isVisible);

        void ManageDayArrow(int index);

        void ManageHourArrow(int index);

        void SetVisibilityHourLabel(string text, bool isVisibile);

        void ShowMonthCalendarButton(bool isVisible);

        void GoToOverlayDisservice();

        void SetCardVisibility(bool isVisible);

        void SetCardComponent(string description, string cta, string gradientStart, string gradientEnd, string cardTitle);

        void GoToSupporto();

        void OpenCalendar();

        void LoadGraphNotAvailable();

        /// <summary>
        /// The only member that returns a Task, so a caller can await the review prompt instead of
        /// firing it.
        /// </summary>
        Task ShowInAppReview();

        void ClosePage();

        /// <summary>
        /// Toggles interaction for the whole view, separately from the per-arrow and month-button
        /// switches.
        /// </summary>
        void EnableView(bool enable);
    }
}
