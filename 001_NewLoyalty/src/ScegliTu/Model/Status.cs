/*
 * Plan card states. ENABLED is the zero default.
 */
namespace NewLoyalty.ScegliTu.Model
{
    public enum Status
    {
        ENABLED,

        DISABLED,

        SELECTED
    }
}
