/*
 * Connectivity callbacks; a lost connection carries a title and a message.
 */
namespace NewLoyalty.Interface.Salesforce
{
    public interface IConnectivityListener
    {
        void OnConnectionLost(string title, string message);

        void OnConnectionStarted();
    }
}
