using System;
using Android.App;
using NewLoyalty.ServiceError.Interface;
using NewLoyalty.ServiceError.Model;
using Plugin.CurrentActivity;

namespace NewLoyalty.Droid.Application.Utility.Boot
{
    /// <summary>
    /// Shows service errors as an alert on the current activity, one at a time. Without a handler
    /// for the first button, the error's code decides what happens when it is tapped.
    /// </summary>
    public class ErrorManager : IErrorManager
    {
        private static AlertDialog dialog;
        private static bool visible;
        private static Activity owner;

        /// <summary>
        /// An alert goes with its activity: once another activity is current, it no longer counts.
        /// </summary>
        public bool IsAlertVisible() => visible && owner == CrossCurrentActivity.Current.Activity;

        public void ShowAlert(ErrorModel error, EventHandler eventHandlerOk = null, EventHandler eventHandlerKo = null, EventHandler eventHandlerNeutral = null)
        {
            // Marked at once, so a second error raised before the alert appears is not shown.
            visible = true;
            var activity = owner = CrossCurrentActivity.Current.Activity;
            activity.RunOnUiThread(() =>
            {
                var builder = new AlertDialog.Builder(activity).SetTitle(error.title).SetMessage(error.descr).SetCancelable(false);
                var ok = string.IsNullOrEmpty(error.nameButtonOk) && string.IsNullOrEmpty(error.nameButtonKO) && string.IsNullOrEmpty(error.nameButtonNeutral) ? "Ok" : error.nameButtonOk;
                if (!string.IsNullOrEmpty(ok))
                {
                    builder.SetPositiveButton(ok, (s, e) => Close(s, eventHandlerOk ?? ((sender, args) => ActionFor(error.cod))));
                }
                if (!string.IsNullOrEmpty(error.nameButtonKO))
                {
                    builder.SetNegativeButton(error.nameButtonKO, (s, e) => Close(s, eventHandlerKo));
                }
                if (!string.IsNullOrEmpty(error.nameButtonNeutral))
                {
                    builder.SetNeutralButton(error.nameButtonNeutral, (s, e) => Close(s, eventHandlerNeutral));
                }
                dialog = builder.Show();
            });
        }

        public void ShowAlertAutoDelete(ErrorModel error, float secondi)
        {
            ShowAlert(error);
            new Android.OS.Handler().PostDelayed(() =>
            {
                dialog?.Dismiss();
                visible = false;
            }, (long)(secondi * 1000));
        }

        public void GoToStore() => NavigationManager.GoToStore();

        private static void Close(object sender, EventHandler handler)
        {
            dialog?.Dismiss();
            visible = false;
            handler?.Invoke(sender, EventArgs.Empty);
        }

        /// <summary>
        /// The codes that send the user somewhere when the alert closes.
        /// </summary>
        private static void ActionFor(CodServiceError cod)
        {
            switch (cod)
            {
                case CodServiceError.ERROR_REDIRECT_TO_STORE:
                    NavigationManager.GoToStore();
                    break;
                case CodServiceError.ERROR_SESSION_EXPIRED:
                case CodServiceError.LOGOUT:
                    NavigationManager.NavigateAfterLogout();
                    break;
                case CodServiceError.CLOSE_APP_ANDROID:
                    NavigationManager.CloseApp();
                    break;
                case CodServiceError.DISPOSITIVA_CLOSE:
                    NavigationManager.DispositivaClose();
                    break;
            }
        }
    }
}
