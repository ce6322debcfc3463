/*
 * Names twelve property categories, numbered implicitly from ALL = 0 to URL_ANONIMO = 11.
 */
namespace NewLoyalty.Enumerators.Dispositive
{
    public enum EnPropertyCategoryEnum
    {
        ALL,
        MORE,
        AUTOLETTURA,
        URL,
        VERIFICASTATO_FAMIGLIA_TIPOLOGIA_1,
        VERIFICASTATO_FAMIGLIA_TIPOLOGIA_2,
        VERIFICASTATO_FAMIGLIA_TIPOLOGIA_3,
        TIMELINE_CONSTANT,
        CONSTANT_AUTOREAD,
        SFDC_CONSTANT,
        AWARDS,
        URL_ANONIMO
    }
}
