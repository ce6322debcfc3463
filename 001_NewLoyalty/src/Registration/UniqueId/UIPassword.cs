/*
 * Empty class: only a parameterless constructor, no fields or behaviour.
 */
namespace NewLoyalty.Registration.UniqueId
{
    public class UIPassword
    {
        public UIPassword()
        {
        }
    }
}
