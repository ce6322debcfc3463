/*
 * Declares the 2G calendar view: title, description and a ready callback.
 */
namespace NewLoyalty.Consumi2G
{
    public interface ICalendar2GConsumption
    {
        void SetTitle(string title);
        
        void SetDescription(string description);

        void OnViewReady();
    }
}
