/*
 * Formats dates, amounts and configured strings for display. Dates go through
 * DataFormatter.TryParse, and the server-based helpers read SessionManager.dataAggiornamento
 * instead of the device clock. Amounts are parsed with the invariant culture and rendered in
 * Italian or US style. Most methods log exceptions and return a fallback instead of throwing.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using NewLoyalty.Managers;
using NewLoyalty.Models;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Models.Sia;
using System.Collections.Generic;
using System.Reflection;

namespace NewLoyalty.Utils.Core
{
    public static class FormatterHelper
    {
        /// <summary>
        /// Extension method that returns the parsed date, or null when parsing throws.
        /// </summary>
        public static DateTime? DateTimeByBolletta(this string date)
        {
            try
            {
                return DataFormatter.TryParse(date, "");
            }
            catch (Exception e)
            {
                Logger.Log(e.StackTrace);
            }

            return null;
        }

        public static string GetLabelScadutaScade(string dataScadenza)
        {
            var dataScadenzaParxed = DataFormatter.TryParse(dataScadenza, "");

            // Counts whole days from the due date to today, truncating partial days; zero or
            // negative means the due date has not passed. For example, a bill due on the 10th,
            // checked on the 12th, gives 2 and "Scaduta il ", while one due on the 12th gives 0
            // and "Scade il ".
            double result = DataFormatter.TryParse(DataFormatter.Today, "").Subtract(dataScadenzaParxed).Days;

            if (result <= 0)
            {
                return "Scade il ";
            }

            return "Scaduta il ";
        }

        public static string FormatImporto(string importo)
        {
            if (string.IsNullOrEmpty(importo))
                return "0,00";

            var importoFormattedString = importo;

            try
            {
                CultureInfo c = new CultureInfo("it-IT");

                // Input must use a dot as the decimal separator: "1234.5" formats as "1.234,50".
                // The "0,0" pattern forces at least two integer digits, so 5 becomes "05,00".
                var importoDouble = Convert.ToDouble(importo, CultureInfo.InvariantCulture);

                importoFormattedString = string.Format(c, "{0:0,0.00}", importoDouble);

                var splittedImportoFormatted = importoFormattedString.Split(',');

                // A two-character integer part loses its leading zero, so "05,00" becomes "5,00"
                // and "00,00" becomes "0,00", while "12,00" is kept.
                if (splittedImportoFormatted is object && splittedImportoFormatted.Length > 0 && splittedImportoFormatted[0]
                        .Length == 2)
                {
                    var parte1 = splittedImportoFormatted[0].Substring(0, 1);
                    var parte2 = splittedImportoFormatted[0].Substring(1, 1);

                    parte1 = parte1.Equals("0") ? "" : parte1;

                    importoFormattedString = parte1 + parte2 + "," + splittedImportoFormatted[1];
                }

                Logger.Log($"Importo in ingresso: {importoDouble} Importo in uscita {importoFormattedString}");

                // Negative values skip the trimming above because "-05" has three characters; this
                // replacement turns "-05,00" into "-5,00".
                importoFormattedString = importoFormattedString.Replace("-0", "-");
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }

            // On a parse failure the catch leaves the raw input in place, so the result is not
            // always in it-IT form.
            if (importoFormattedString.Equals("00,00"))
                return "0,00";

            return importoFormattedString;
        }

        /// <summary>
        /// US-style counterpart of FormatImporto without the zero trimming. "1234.5" gives
        /// "1,234.50", 5 gives "05.00", empty gives "0.00", and unparsable input is returned as it
        /// was.
        /// </summary>
        public static string GetFormatImportDouble(string import)
        {
            if (string.IsNullOrEmpty(import)) return "0.00";

            var importoFormattedString = import;
            try
            {
                CultureInfo c = new CultureInfo("en-US");

                var importoDouble = Convert.ToDouble(import, CultureInfo.InvariantCulture);

                importoFormattedString = string.Format(c, "{0:0,0.00}", importoDouble);
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }

            return importoFormattedString;
        }

        public static string GetMeseCorrenteFromServerData()
        {
            // Returns the Italian month name of the server update date, for example "marzo".
            return DataFormatter.TryParse(SessionManager.Instance.dataAggiornamento, "")
                                .ToString("MMMM", new CultureInfo("it-IT"));
        }

        /// <summary>
        /// Return today date from Server data
        /// </summary>
        /// <returns>today date</returns>
        public static string GetTodayFromServerData()
        {
            // yyyyMMdd gives eight digits with no separators.
            return DataFormatter.TryParse(SessionManager.Instance.dataAggiornamento, "")
                                .ToString("yyyyMMdd", new CultureInfo("it-IT"));
        }

        /// <summary>
        /// Reads the MultiBill property named by key through reflection and fills {0}, {1} and so
        /// on with listParams by position. For example, the value "Hai {0} bollette" with ["3"]
        /// gives "Hai 3 bollette". An unknown key, a null MultiBill or a null value throws inside
        /// the try, and the empty string is returned.
        /// </summary>
        public static string GetFormattedStringFromConfig(string key, List<string> listParams = null)
        {
            var res = "";
            try
            {
                res = (SessionManager.Instance.AppConfig?.app?.MultiBill?.GetType()
                                    .GetRuntimeProperty(key))
                                    .GetValue(SessionManager.Instance.AppConfig?.app?.MultiBill, null)
                                    .ToString();
                if (listParams != null)
                {
                    for (var i = 0; i < listParams.Count; i++)
                    {
                        res = res.Replace("{" + i + "}", listParams[i]);
                    }
                }
            }
            catch (Exception)
            {
                Logger.Log("Error " + typeof(FormatterHelper).Name);
            }

            return res;
        }
    }
}
