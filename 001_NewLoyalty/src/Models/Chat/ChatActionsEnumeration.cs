/*
 * Actions the chat flow can signal. notApplicable is zero, so an unset value falls to it. The
 * three ko members name distinct failure cases.
 */
namespace NewLoyalty.Models.Chat
{
    public enum ChatActionsEnumeration {
        notApplicable,
        startProcess,
        storeChat,
        clearData,
        minimizeChat,
        closeChat,
        startLoader,
        stopLoader,
        goToStore,
        trackAction,
        trackState,
        sessionExpired,
        koOperator,
        koTimeout,
        koDisservizio,
    }
}
