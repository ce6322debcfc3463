using System;

namespace NewLoyalty.Utils
{
    /// <summary>
    /// Replaces the TAG placeholders in texts, and splits "title||description" texts.
    /// </summary>
    public static class TagManager
    {
        public static string GetTag(TAG tag)
        {
            switch (tag)
            {
                case TAG.TAG_OFFERTA:
                    return "<offerta>";
                case TAG.TAG_NAME:
                    return "<name>";
                case TAG.TAG_D_PIPE:
                    return "||";
                default:
                    return "<email>";
            }
        }

        /// <summary>
        /// A null text stays null; a null value removes the tag.
        /// </summary>
        public static string ReplaceString(string text, TAG tag, string value)
        {
            return text?.Replace(GetTag(tag), value ?? string.Empty);
        }

        /// <summary>
        /// "title||description" gives both parts; any other text gives the defaults.
        /// </summary>
        public static Tuple<string, string> GetTitleAndDesc(string text, string defTitle, string defDesc)
        {
            var parts = (text ?? string.Empty).Split(new[] { GetTag(TAG.TAG_D_PIPE) }, StringSplitOptions.None);
            if (parts.Length == 2)
            {
                return Tuple.Create(parts[0].Trim(), parts[1].Trim());
            }
            return Tuple.Create(defTitle, defDesc);
        }
    }
}
