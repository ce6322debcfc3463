/*
 * Data holder for one entry keyed by day and hour. The two-argument constructor sets only hour and
 * consumption, so day, isReal, floatConsumption, the tooltip and yBar keep their defaults (null,
 * false, 0).
 */
namespace NewLoyalty.Consumi2G.Model
{
    public class Consumi2GOrari
    {
        public string day { get; set; }
        public string hour { get; set; }
        public string consumption { get; set; }
        public float floatConsumption { get; set; }
        public bool isReal { get; set; }
        public string consumptionTooltipString { get; set; }
        public float yBar { get; set; }
        public Consumi2GOrari(){
        }

        public Consumi2GOrari(string hour, string consumption)
        {
            this.hour = hour;
            this.consumption = consumption;
        }
    }
}
