/*
 * Single callback for a back tap on the action bar.
 */
namespace NewLoyalty.Interface.Salesforce
{
    public interface IActionBarSalesForceListener
    {
        void OnSalesForceActionBarBackClicked();
    }
}
