/*
 * Converts between the display names "Facebook", "Google" and "Apple" and TypeSocial, matching
 * case-sensitively. Any other string and any other enum value map to facebook and "Facebook", so
 * "google" becomes TypeSocial.facebook.
 */
namespace NewLoyalty.Social
{
    public class UtilitySocial
    {
        public static TypeSocial convertStringToSocial(string value)
        {
            switch (value)
            {
                case "Facebook":
                    return TypeSocial.facebook;
                case "Google":
                    return TypeSocial.google;
                case "Apple":
                    return TypeSocial.apple_dordefen;
                default:
                    return TypeSocial.facebook;
            }
        }

        public static string convertSocialToString(TypeSocial value)
        {
            switch (value)
            {
                case TypeSocial.facebook:
                    return "Facebook";
                case TypeSocial.google:
                    return "Google";
                case TypeSocial.apple_dordefen:
                    return "Apple";
                default:
                    return "Facebook";
            }
        }
    }
}
