/*
 * Six section colours; default(SectionColor) is MAGENTA (0), not the member DEFAULT (5).
 */
namespace NewLoyalty.Enumerators.Dispositive
{
    public enum SectionColor
    {
        MAGENTA,
        LIGHT_BLU,
        BLU,
        PINK,
        GREEN,
        DEFAULT
    }
}
