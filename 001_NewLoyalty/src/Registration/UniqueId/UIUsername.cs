/*
 * Empty class with only a parameterless constructor and no data.
 */
namespace NewLoyalty.Registration.UniqueId
{
    public class UIUsername
    {
        public UIUsername()
        {
        }
    }
}
