/*
 * Five destinations; inside this namespace, Type hides System.Type.
 */
namespace NewLoyalty.Forniture.Presenter
{
    public enum Type
    {
        Order, Assistenza, Fibra, CardInformativa, Eumetra
    }
}
