/*
 * Info topics for the OreFree screens. INFO_CALENDARIO is the zero default.
 */
namespace NewLoyalty.OreFree.MVP
{
    public enum TypeInfo{
        INFO_CALENDARIO, INFO_CONSUMO, INFO_COMPONENTE_ENERGIA
    }
}
