/*
 * Empty class with only a parameterless constructor and no members.
 */
namespace NewLoyalty.OreFree
{
    public class CalendarioOreFree
    {
        public CalendarioOreFree()
        {
        }
    }
}
