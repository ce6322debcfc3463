/*
 * Holds text and colour strings for a consumption label, plus three threshold identifiers "1" to
 * "3" and an enum that adds EMPTY.
 */
namespace NewLoyalty.Forniture.Utility
{
    public class ConsumiSubscription
    {
        public enum ConsumiSubscriptionType
        {
            SOGLIA_1,
            SOGLIA_2,
            SOGLIA_3,
            EMPTY
        }

        public const string SOGLIA_1 = "1";
        public const string SOGLIA_2 = "2";
        public const string SOGLIA_3 = "3";
        public string labelConsumoTextColor { get; set; }
        public string labelConsumoText { get; set; }
        public string labelConsumoTextColorAlpha { get; set; }
        public ConsumiSubscription()
        {
        }
    }
}
