/*
 * Result-page kinds. KO_PAGE comes first, so an unset value is KO_PAGE and not OK_PAGE.
 */
namespace NewLoyalty.Models.Alert
{
    public enum TypeThankYouPage {
        KO_PAGE,
        OK_PAGE,
        Registration
    }
}
