/*
 * Alert service contract. It can check whether an alert is visible, show an error with optional
 * handlers, show one that clears itself after some seconds, or open the store.
 */
using System;
using NewLoyalty.ServiceError.Model;

namespace NewLoyalty.ServiceError.Interface
{
    public interface IErrorManager
    {
        bool IsAlertVisible();

        /// <summary>
        /// All three handlers default to null, so callers pass only the ones they need.
        /// </summary>
        void ShowAlert(ErrorModel error, EventHandler eventHandlerOk=null, EventHandler eventHandlerKo = null, EventHandler eventHandlerNeutral = null);

        void ShowAlertAutoDelete(ErrorModel error, float secondi);

        void GoToStore();
    }
}
