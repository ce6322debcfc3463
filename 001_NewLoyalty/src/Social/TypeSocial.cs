/*
 * Social providers. facebook is the zero default.
 */
namespace NewLoyalty.Social
{
    public enum TypeSocial
    {
        facebook, google, apple_dordefen
    }
}
