namespace NewLoyalty.Utils
{
    /// <summary>
    /// Writes a number in Italian words, e.g. 3 as "tre", 21 as "ventuno", 1983 as
    /// "millenovecentottantatré".
    /// </summary>
    public static class ConvertNumber
    {
        private static readonly string[] units = { "zero", "uno", "due", "tre", "quattro", "cinque", "sei", "sette", "otto", "nove",
            "dieci", "undici", "dodici", "tredici", "quattordici", "quindici", "sedici", "diciassette", "diciotto", "diciannove" };

        private static readonly string[] tens = { "", "", "venti", "trenta", "quaranta", "cinquanta", "sessanta", "settanta", "ottanta", "novanta" };

        /// <summary>
        /// False, with an empty text, for numbers outside 0 to 999999.
        /// </summary>
        public static bool ConvertNumberToText(int number, out string text)
        {
            text = string.Empty;
            if (number < 0 || number > 999999)
            {
                return false;
            }
            if (number == 0)
            {
                text = units[0];
                return true;
            }
            int thousands = number / 1000;
            string result = thousands == 0 ? string.Empty : thousands == 1 ? "mille" : UpTo999(thousands) + "mila";
            result += UpTo999(number % 1000);
            // A final "tre" after other words takes the accent: ventitré, centotré.
            if (result.Length > 3 && result.EndsWith("tre"))
            {
                result = result.Substring(0, result.Length - 1) + "é";
            }
            text = result;
            return true;
        }

        private static string UpTo999(int number)
        {
            int hundreds = number / 100;
            int rest = number % 100;
            string result = hundreds == 0 ? string.Empty : (hundreds == 1 ? string.Empty : units[hundreds]) + "cento";
            if (rest == 0)
            {
                return result;
            }
            string restText;
            if (rest < 20)
            {
                restText = units[rest];
            }
            else
            {
                restText = tens[rest / 10];
                int unit = rest % 10;
                // The tens lose their final vowel before "uno" and "otto": ventuno, trentotto.
                if (unit == 1 || unit == 8)
                {
                    restText = restText.Substring(0, restText.Length - 1);
                }
                restText += unit == 0 ? string.Empty : units[unit];
            }
            // "cento" loses its vowel before "ottanta": centottanta.
            if (result.Length > 0 && rest / 10 == 8)
            {
                result = result.Substring(0, result.Length - 1);
            }
            return result + restText;
        }
    }
}
