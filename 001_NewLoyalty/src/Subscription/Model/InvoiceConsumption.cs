/*
 * Holds one consumption value as both text and float, plus a tooltip, a real/estimated flag and a
 * bar height.
 */
namespace NewLoyalty.Subscription.Model
{
    public class InvoiceConsumption
    {
        public string consumption { get; set; }
        public float floatConsumption { get; set; }
        public string consumptionTooltipString { get; set; }
        public bool isReal { get; set; }
        public float yBar { get; set; }

        public InvoiceConsumption()
        {
        }
    }
}
