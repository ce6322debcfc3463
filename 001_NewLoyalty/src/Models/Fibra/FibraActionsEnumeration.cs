/*
 * Fibra flow actions, with two distinct error endings. notApplicable is the zero default.
 */
namespace NewLoyalty.Models.Fibra
{
    public enum FibraActionsEnumeration {
        notApplicable,
        startProcess,
        endWithErrorFinish,
        endWithSuccess,
        endWithError
    }
}
