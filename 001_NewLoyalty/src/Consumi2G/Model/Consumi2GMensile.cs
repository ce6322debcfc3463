/*
 * Data holder for one entry keyed by day. The three-argument constructor sets the day, the raw
 * consumption text and isReal, and leaves floatConsumption, the tooltip text and yBar at 0 or null
 * for callers to fill in.
 */
namespace NewLoyalty.Consumi2G.Model
{
    public class Consumi2GMensile
    {
        public string day { get; set; }
        public string consumption { get; set; }
        public bool isReal { get; set; }
        public float floatConsumption { get; set; }
        public string consumptionTooltipString { get; set; }
        public float yBar { get; set; }


        public Consumi2GMensile()
        {
        }

        public Consumi2GMensile(string day, string consumption, bool isReal)
        {
            this.day = day;
            this.consumption = consumption;
            this.isReal = isReal;
        }
    }
}
