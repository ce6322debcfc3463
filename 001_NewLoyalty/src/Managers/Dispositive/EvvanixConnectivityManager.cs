/*
 * Passes connection-state changes to one registered listener, gated by a listening flag.
 * StartListening stores the listener and turns forwarding on. StopListening only clears the flag.
 * CheckStatus turns each status into the matching listener callback, and supplies a fixed Italian
 * title and message when the connection is lost.
 */
using NewLoyalty;
using NewLoyalty.Interface.Salesforce;

namespace NewLoyalty.Managers.Dispositive
{
    public class EvvanixConnectivityManager
    {
        public enum ConnectionStatus
        {
            Connected,
            Disconnected
        }

        /// <summary>
        /// Kept after StopListening. Only the listening flag decides whether CheckStatus calls it.
        /// </summary>
        private IConnectivityListener connectivityListener;
        private bool listening;

        public void StartListening(IConnectivityListener connectivityListener)
        {
            this.connectivityListener = connectivityListener;
            listening = true;
        }

        public void StopListening()
        {
            listening = false;
        }

        public void CheckStatus(ConnectionStatus status)
        {
            // Status reports made before StartListening or after StopListening are dropped
            // silently.
            if (!listening) { return; }

            switch (status)
            {
                case ConnectionStatus.Connected:
                    connectivityListener.OnConnectionStarted();
                    break;
                case ConnectionStatus.Disconnected:
                    string titleDispositiva = "Attenzione";
                    string messageDispositiva = "La connessione di rete è stata persa";
                    connectivityListener.OnConnectionLost(titleDispositiva, messageDispositiva);
                    break;
            }
        }

    }
}
