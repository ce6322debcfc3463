/*
 * Email flow kinds. none is last, so the zero default is registrazione.
 */
namespace NewLoyalty.Registration
{
    public enum EmailType
    {
        registrazione,
        modifica,
        none
    }
}
