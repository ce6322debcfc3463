/*
 * Extension method that turns an EnPropertyCategoryEnum value into a string of the same spelling
 * through an explicit switch, with an empty string for any value it does not list.
 */
namespace NewLoyalty.Enumerators.Dispositive
{
    public static class EnPropertyCategoryMethods
    {
        /// <summary>
        /// The strings are spelled out rather than taken from ToString(), so renaming a member does
        /// not change the text it produces. A member with no case here, such as one added later,
        /// falls to the default branch.
        /// </summary>
        public static string GetStringvalue(this EnPropertyCategoryEnum property)
        {
            switch (property)
            {
                case EnPropertyCategoryEnum.MORE:
                    return "MORE";
                case EnPropertyCategoryEnum.AUTOLETTURA:
                    return "AUTOLETTURA";
                case EnPropertyCategoryEnum.URL:
                    return "URL";
                case EnPropertyCategoryEnum.VERIFICASTATO_FAMIGLIA_TIPOLOGIA_1:
                    return "VERIFICASTATO_FAMIGLIA_TIPOLOGIA_1";
                case EnPropertyCategoryEnum.VERIFICASTATO_FAMIGLIA_TIPOLOGIA_2:
                    return "VERIFICASTATO_FAMIGLIA_TIPOLOGIA_2";
                case EnPropertyCategoryEnum.VERIFICASTATO_FAMIGLIA_TIPOLOGIA_3:
                    return "VERIFICASTATO_FAMIGLIA_TIPOLOGIA_3";
                case EnPropertyCategoryEnum.TIMELINE_CONSTANT:
                    return "TIMELINE_CONSTANT";

                case EnPropertyCategoryEnum.CONSTANT_AUTOREAD:
                    return "CONSTANT_AUTOREAD";

                case EnPropertyCategoryEnum.SFDC_CONSTANT:
                    return "SFDC_CONSTANT";

                case EnPropertyCategoryEnum.AWARDS:
                    return "AWARDS";

                case EnPropertyCategoryEnum.URL_ANONIMO:
                    return "URL_ANONIMO";
                // Unlisted values give string.Empty, not null, so callers must test for empty to
                // spot a category with no mapping.
                default:
                    return string.Empty;
            }
        }
    }
}
