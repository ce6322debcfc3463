/*
 * Support list row kinds. HEADER is the zero default.
 */
namespace NewLoyalty.Supporto
{
    public enum TypeSupporto
    {
        HEADER,

        ROW,

        SPACE
    }
}
