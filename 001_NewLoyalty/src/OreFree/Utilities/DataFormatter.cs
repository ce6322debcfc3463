/*
 * Holds process-wide Ore Free date state and the date helpers that the presenters share. The
 * static properties keep the reference dates as strings (Today, Yesterday and FirstDayGraph, which
 * the calendar reads as yyyyMMdd), the calendar's visible and confirmed day, and a base-slot flag,
 * so writes from one screen are seen by the next. Most helpers parse through TryParse, which tries
 * a hinted format, then a fixed list of formats, then a culture-based conversion, all with it-IT,
 * and returns DateTime.MinValue instead of throwing. String results are formatted with the it-IT
 * culture and fall back to "-" after logging a failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NewLoyalty.Helper;
using NewLoyalty.Utils;
using NewLoyalty.OreFree.MVP;

namespace NewLoyalty.OreFree.Utilities
{
    public static class DataFormatter
    {
        /// <summary>
        /// Clears only the three reference dates; LastDate, DateVisible, CalendardaySelected and
        /// ChangeFasciaBase keep their values.
        /// </summary>
        public static void ResetSlot()
        {
            Today = string.Empty;
            Yesterday = string.Empty;
            FirstDayGraph = string.Empty;
        }
        public static string Today { get; set; }
        public static string Yesterday { get; set; }
        public static string FirstDayGraph { get; set; }
        public static string LastDate { get; set; }

        public static string DateVisible { get; set; }

        public static Giorno CalendardaySelected { get; set; }

        public static bool ChangeFasciaBase { get; set; } = false;


        /// <summary>
        /// Yields the two-digit day and the it-IT month name after CapitalizeFirstLetter, so
        /// "20240305" gives "05 " followed by the name of March. With no format hint, the order of
        /// TryParse's format list decides how the input is read.
        /// </summary>
        public static string TodayFormatted(string unformattedDate)
        {
            var errorResult = "-";

            unformattedDate = unformattedDate ?? "";

            try
            {
                var france = new CultureInfo("it-IT");

                var myDT = TryParse(unformattedDate);


                string mountFormatted = myDT.ToString("MMMM", france);

                mountFormatted = mountFormatted?.CapitalizeFirstLetter();

                errorResult = myDT.ToString("dd", france) + " " + mountFormatted;


            }
            catch
            {
                Logger.Log("problema nella formattazione data");

            }

            return errorResult;

        }
        public static string GetDay(string unformattedDate)
        {
            var errorResult = "-";

            unformattedDate = unformattedDate ?? "";

            try
            {
                var france = new CultureInfo("it-IT");
                var myDT = TryParse(unformattedDate);
                return myDT.ToString("dd", france);

            }
            catch
            {
                Logger.Log("problema nella formattazione data");
            }
            return errorResult;

        }
        public static string GetYear(string unformattedDate)
        {
            var errorResult = "-";

            unformattedDate = unformattedDate ?? "";

            try
            {
                var france = new CultureInfo("it-IT");
                var myDT = TryParse(unformattedDate, "dd/MM/yyyy");
                return myDT.ToString("yyyy", france);

            }
            catch
            {
                Logger.Log("problema nella formattazione data");
            }
            return errorResult;

        }
        /// <summary>
        /// With nomeMese false this returns the two-digit month, which the calendar stores in
        /// Mese.mm and parses as an integer.
        /// </summary>
        public static string GetMounth(string unformattedDate, bool nomeMese = true)
        {
            var errorResult = "-";

            unformattedDate = unformattedDate ?? "";

            try
            {
                var france = new CultureInfo("it-IT");
                var myDT = TryParse(unformattedDate, "dd/MM/yyyy");

                var selectedString = nomeMese ? "MMMM" : "MM";

                string mountFormatted = myDT.ToString(selectedString, france);

                return mountFormatted?.CapitalizeFirstLetter();
            }
            catch
            {
                Logger.Log("problema nella formattazione data");
            }
            return errorResult;

        }

        /// <summary>
        /// Returns the it-IT weekday name, so "01/06/2024" gives "sabato" before
        /// CapitalizeFirstLetter; the calendar lowercases it and looks it up in its weekday map.
        /// </summary>
        public static string TodaySoloGiornoFormatted(string unformattedDate)
        {
            var errorResult = "-";

            try
            {
                var france = new CultureInfo("it-IT");
                var dateTime = TryParse(unformattedDate, "dd/MM/yyyy");

                errorResult = dateTime.ToString("dddd", france);
                errorResult = errorResult?.CapitalizeFirstLetter();


            }
            catch
            {
                Logger.Log("problema nella formattazione data");

            }

            return errorResult;

        }
        /// <summary>
        /// Reads yyyyMMdd and writes yyyyMMdd, so "20240228" plus "1" gives "20240229". A
        /// non-numeric plus throws inside the try and yields "-".
        /// </summary>
        public static string TodayPlus(string data, string plus = "7")
        {
            var errorResult = "-";

            data = data ?? "";
            try
            {
                var myDT = TryParse(data, "yyyyMMdd");


                errorResult = myDT.AddDays(Convert.ToInt32(plus)).ToString("yyyyMMdd");

            }
            catch
            {
                Logger.Log("problema nella formattazione data");

            }

            return errorResult;
        }
        /// <summary>
        /// Reads dd/MM/yyyy but writes yyyyMMdd, so "01/01/2024" gives "20240201".
        /// </summary>
        public static string MounthPlus(string data, string plus = "1")
        {
            var errorResult = "-";

            data = data ?? "";
            try
            {
                var myDT = TryParse(data, "dd/MM/yyyy");

                errorResult = myDT.AddMonths(Convert.ToInt32(plus)).ToString("yyyyMMdd");

            }
            catch
            {
                Logger.Log("problema nella formattazione data");

            }

            return errorResult;
        }

        /// <summary>
        /// Skips empty formats and duplicates, so repeated list entries add nothing and a hint
        /// equal to a later entry is simply tried first.
        /// </summary>
        static void AddFormat(List<string> lista, string format)
        {
            if (!string.IsNullOrEmpty(format))
            {
                if (lista != null)
                {
                    if (!lista.Contains(format))
                    {
                        lista.Add(format);
                    }
                }
            }

        }

        /// <summary>
        /// Extension method on string. Formats are tried in order and the first exact match wins,
        /// which settles ambiguous input: "01022024" fails yyyyMMdd (month 20) and the patterns
        /// before ddMMyyyy, then matches ddMMyyyy as 1 February 2024.
        /// </summary>
        public static DateTime TryParse(this string data, string selectedFormat = "")
        {
            var dataTime = DateTime.MinValue;

            var formatList = new List<string>();
            AddFormat(formatList, selectedFormat);
            AddFormat(formatList, "yyyyMMdd");
            AddFormat(formatList, "yyyyMMdd");
            AddFormat(formatList, "yyyy-MM-dd");
            AddFormat(formatList, "yyyy-MM-dd");
            AddFormat(formatList, "dd.MM.yyyy");
            AddFormat(formatList, "dd/MM/yyyy");
            AddFormat(formatList, "yyyyMM");
            AddFormat(formatList, "yyyy.MM.dd");
            AddFormat(formatList, "yyyy/MM/dd");
            AddFormat(formatList, "ddMMyyyy");
            AddFormat(formatList, "MMyyyy");
            AddFormat(formatList, "yyyy.dd.MM");
            AddFormat(formatList, "MM.dd.yyyy");
            AddFormat(formatList, "dd-MM-yyyy");


            for (int i = 0; i < formatList.Count; i++)
            {
                try
                {
                    dataTime = DateTime.ParseExact(data, formatList[i], new CultureInfo("it-IT"));
                    return dataTime;
                }
                catch (Exception e) {
                    continue;
                }
            }

            // Last resort; a failure here returns DateTime.MinValue, which callers cannot tell
            // apart from a real MinValue date.
            try
            {
                CultureInfo ci = new CultureInfo("it-IT");
                DateTimeFormatInfo dtInfo = ci.DateTimeFormat;

                dataTime = Convert.ToDateTime(data, dtInfo);


            }
            catch
            {
                return DateTime.MinValue;
            }
            return dataTime;
        }

        public static DateTime GetFirstDayOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);

        }

        public static DateTime GetLastDayOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));

        }



        public static bool IsVisibleBeforeDay(string dataInizioCalendario, string dataCorrente)
        {
            try
            {
                var france = new CultureInfo("it-IT");


                // True only when dataCorrente is strictly later than dataInizioCalendario. If
                // TodayPlus cannot move dataCorrente, it returns "-", ParseExact throws and the
                // method returns true.
                var dateMin = TryParse(dataInizioCalendario);
                var dateCurrent = TryParse(dataCorrente);

                var dateMax = DateTime.ParseExact(TodayPlus(dataCorrente, "1"), "yyyyMMdd", CultureInfo.InvariantCulture);
                var dateMor = DateTime.ParseExact(TodayPlus(dataCorrente, "-1"), "yyyyMMdd", CultureInfo.InvariantCulture);

                var confornto = DateTime.Compare(dateCurrent, dateMin);
                return (confornto >= 1);

            }
            catch
            {
                Logger.Log("Errore _ IsVisibleBeforeDay");
                return true;
            }
        }

        /// <summary>
        /// Unparseable input becomes DateTime.MinValue, so this returns 31 (January of year 1)
        /// rather than 0.
        /// </summary>
        public static int NumeroDiGiorni(string data)
        {
            try
            {
                var dateMin = TryParse(data, "dd/MM/yyyy");

                return DateTime.DaysInMonth(dateMin.Year, dateMin.Month);

            }
            catch
            {
                Logger.Log("Errore _ NumeroDiGiorni");
            }
            return 0;
        }

        public static bool IsVisibleAfterDay(string dateMax, string dateMow)
        {
            try
            {
                var france = new CultureInfo("it-IT");


                var dateCurrent = TryParse(dateMax);
                var dateMin = TryParse(dateMow);

                // True only when the first date is strictly later than the second; equal dates
                // give false.
                var confornto = DateTime.Compare(dateCurrent, dateMin);
                return (confornto == 1);

            }
            catch
            {
                Logger.Log("Errore _ IsVisibleBeforeDay");

                return true;
            }
        }


        /// <summary>
        /// Joins the start and end hours, so "07" and "3" give "07:00 - 10:00". The start is kept
        /// as passed, only the end is padded, and the sum is not wrapped, so "22" and "3" give
        /// "22:00 - 25:00". An empty argument gives "-", and so does a non-numeric one, through the
        /// catch.
        /// </summary>
        public static string FasciaFormatted(string fascia, string durataFascia)
        {

            var str = "{0} - {1}";

            var errorResult = "-";
            try
            {
                var valore = 0;
                if (!string.IsNullOrEmpty(fascia) && !string.IsNullOrEmpty(durataFascia))
                {
                    var fasciaString = fascia;
                    var plus = Int16.Parse(durataFascia);
                    valore = Int16.Parse(fascia) + plus;


                    var addVal = valore.ToString() ?? "";
                    if (addVal.Length < 2)
                        addVal = "0" + addVal;
                    fasciaString += ":00";
                    addVal += ":00";

                    errorResult = string.Format(str, fasciaString, addVal);


                }

            }
            catch
            {
                Logger.Log("problema nella formattazione delle fasce");
            }

            return errorResult;

        }

    }
}
