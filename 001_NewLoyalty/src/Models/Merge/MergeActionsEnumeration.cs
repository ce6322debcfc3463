/*
 * Merge flow actions, covering loader, logout, results, external links and analytics.
 * notApplicable is the zero default.
 */
namespace NewLoyalty.Models.Merge
{
    public enum MergeActionsEnumeration
    {
        notApplicable,
        stopLoader,
        logout,
        endWithError,
        endWithSuccess,
        openInExternal,
        trackAnalytics,
        startProcess,
        startLoader,
        configProcess
    }
}
