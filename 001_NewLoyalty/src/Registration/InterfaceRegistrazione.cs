/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace NewLoyalty.Registration
{
    public class InterfaceRegistrazione
    {
        public InterfaceRegistrazione() { }
    }
}
