/*
 * Forwards to ErrorModel.CustomError without the support button, using "ok" instead of "Chiudi" as
 * the default label.
 */
using NewLoyalty.ServiceError.Model;

namespace NewLoyalty.ServiceError.Service
{
    public static class ErrorService
    {
        public static ErrorModel CustomError(string titolo, string desc, string nameButton = "ok")
        {
            return ErrorModel.CustomError(titolo, desc, nameButton, false);
        }
    }
}
