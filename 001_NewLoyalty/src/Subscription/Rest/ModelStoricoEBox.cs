/*
 * Groups one money box with its section type, extra text and year for a history entry.
 */
namespace NewLoyalty.Subscription.Rest
{
    public class ModelStoricoEBox
    {
        public TypeEBox typeSection { get; set; }
        public string otherInfo { get; set; }
        public ResponseTopEbox.MoneyBox moneyBox { get; set; }
        public string year { get; set; }
    }
}
