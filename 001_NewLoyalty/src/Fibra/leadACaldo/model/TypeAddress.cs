/*
 * Address parts in the same order as TypeLabelHint, values 0 to 2.
 */
namespace NewLoyalty.Fibra.leadACaldo.model
{
    public enum TypeAddress
    {
        comune, indirizzo, civico
    }
}
