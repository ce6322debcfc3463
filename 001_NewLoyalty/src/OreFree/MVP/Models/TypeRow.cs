/*
 * OreFree row kinds. Header is zero, the default.
 */
namespace NewLoyalty.OreFree.MVP.Models
{
    public enum TypeRow
    {
        Header,

        Row,

        Description
    }
}
