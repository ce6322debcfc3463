/*
 * Two row kinds. This enum is separate from the OreFree TypeRow that has the same name.
 */
namespace NewLoyalty.Novita
{
    public enum TypeRow
    {
        Download,

        PortaAmici
    }
}
