/*
 * Error and event codes for service responses. Besides errors, it includes logout, PDF download,
 * app rating, info and password-updated events. ERROR_SESSION_EXPIRED is zero, the default.
 */
namespace NewLoyalty.ServiceError.Model
{
    public enum CodServiceError
    {

        ERROR_SESSION_EXPIRED,

        ERROR_REDIRECT_TO_STORE,

        ERROR_GENERIC,

        ERROR_BLOCK,

        ERROR_TIMEOUT,

        ERROR_MOCK,

        ERROR_NETWORK,

        ERROR_STATUS,

        ERROR_FILE_CONFIG,

        LOGOUT,

        CLOSE_APP_ANDROID,

        PDF_DOWNLOAD,

        ERROR_LOCATION_PERMISSION,

        ERROR_NOTIFICATION,

        DISPOSITIVA_CLOSE,

        VALUTA_APP,

        INFO,

        PASSWORD_AGGIORNATA,

        TROPPI_TENTATIVI

    }
}
