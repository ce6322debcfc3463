/*
 * Declares the account menu view, which navigates to personal data, contacts, unique profile,
 * legal notes, notifications, biometric settings and support. It also opens internal web pages and
 * VoIP calls and shows a two-button alert. CheckBiometrics and CheckIfNonCensito are the only
 * members that return a value, so the presenter can query the view's state through them.
 */
using System;
using System.Net.Http;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Models;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Sia;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils.Core;
using NewLoyalty.WebViewFE;

namespace NewLoyalty.Account
{
    public interface IAccount : IBaseView
    {
        void GoToDatiPersonali();

        void GoToContattiEConsensi();

        void GoToProfiloUnico();

        void GoToNoteLegali(string urlLink, string titleSection, string hexColorHeader);

        void GoToLocalNotification();

        void GoToBiometricsSettings();

        bool CheckBiometrics();

        bool CheckIfNonCensito();

        void OpenUrlInterno(string url, string title, string color, ConfigWebView config);

        void ShowAlert(ConfermaModel model, Action actionFirstButton, Action actionSecondButton);

        void OpenChiamataVoip();

        void GoToSupport();
    }
    /// <summary>
    /// Row kinds of the account list, with LOGOUT kept apart from ordinary ROW entries.
    /// </summary>
    public enum TipoRiga
    {
        HEADER,
        ROW,
        SPACE,
        LOGOUT
    }
}
