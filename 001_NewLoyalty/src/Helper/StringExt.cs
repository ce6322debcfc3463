using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace NewLoyalty.Helper
{
    /// <summary>
    /// String helpers used by the presenters and models.
    /// </summary>
    public static class StringExt
    {
        /// <summary>
        /// "gennaio" gives "Gennaio"; null and empty come back as they are.
        /// </summary>
        public static string CapitalizeFirstLetter(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            return char.ToUpper(value[0]) + value.Substring(1);
        }

        public static bool IsStringBase64(this string value)
        {
            if (string.IsNullOrEmpty(value) || value.Length % 4 != 0)
            {
                return false;
            }
            try
            {
                Convert.FromBase64String(value);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// "000123" gives "123"; a string of zeros gives "0".
        /// </summary>
        public static string RemoveLeadingZero(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            var trimmed = value.TrimStart('0');
            return trimmed.Length == 0 ? "0" : trimmed;
        }

        /// <summary>
        /// The number without its leading zeros, for ordering; 0 when it is not a number.
        /// </summary>
        public static long LongWithoutLeadingZero(this string value)
        {
            return long.TryParse(value.RemoveLeadingZero(), out long result) ? result : 0;
        }

        /// <summary>
        /// Outside production the app's web resources sit behind Basic authentication
        /// (Constants.BASIC_BASIC_AUTH_NO_PROD), so every http(s) url needs it there; null is false.
        /// </summary>
        public static bool IsUrlWithBasicAuth(this string url)
        {
            return !Constants.IsProd() && url != null && url.StartsWith("http", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Keeps only the digits and a leading "+": "+39 333-12.34" gives "+393331234".
        /// </summary>
        public static string StripNumber(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            var digits = new string(value.Where(char.IsDigit).ToArray());
            return value.TrimStart().StartsWith("+") ? "+" + digits : digits;
        }
    }
}
