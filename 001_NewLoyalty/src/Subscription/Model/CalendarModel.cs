/*
 * Holds string dates and a label for a consumption calendar, with no logic or validation.
 */
namespace NewLoyalty.Subscription.Model
{
    public class CalendarModel
    {
        public string mostRecentDate { get; set; }
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string consumptionDetailLabel { get; set; }

        public CalendarModel()
        {
        }
    }
}
