/*
 * Request modes that differ in how alerts are shown. AutomaticShowAlert is the zero default.
 */
namespace NewLoyalty.Proxy
{
    public enum TypeRequest
    {

        AutomaticShowAlert,

        ManualShowAlert,

        ManualShowAlertWithStatus
    }
}
