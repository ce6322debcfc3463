/*
 * Declares an empty RecuperaPassword class with only a default constructor.
 */
namespace NewLoyalty.Login.RecuperaPassword
{
    public class RecuperaPassword
    {
        public RecuperaPassword()
        {
        }
    }
}
