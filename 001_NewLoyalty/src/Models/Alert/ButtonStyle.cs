/*
 * The two visual styles an alert button can take. The first is zero, the default.
 */
namespace NewLoyalty.Models.Alert
{
    public enum ButtonStyle
    {
        BORDER_BACKGROUND_WHITE,
        FILL
    }
}
