/*
 * Static helpers that turn MoneyBox history into a sectioned list and format its dates and
 * balances. Boxes are grouped by the year of their invoice issue date, with years and items sorted
 * newest first. GetModelFromDictionary then flattens the groups into header and row models. The
 * remaining methods parse dates with the "dd.MM.yyyy" pattern into Italian month names, years and
 * months, and turn balance strings into coloured, signed parts.
 */
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Subscription.Rest;
using static NewLoyalty.Subscription.Rest.ResponseTopEbox;
using NewLoyalty.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NewLoyalty.Subscription.Helper
{
    public static class SubscriptionHelper
    {

        public static Dictionary<string, List<MoneyBox>> OrderMoneyBoxList(List<MoneyBox> moneyBoxList)
        {
            moneyBoxList.OrderByDescending(x => x.refPeriodEndDate).ToList();
            // Only the keys are used; each one is the year of an issue date as a string.
            Dictionary<string, string> dic = GetListaAnniFromMoneyBox(moneyBoxList);
            Dictionary<string, List<MoneyBox>> dicSection = new Dictionary<string, List<MoneyBox>>();
            foreach (string anno in dic.Keys)
            {
                if (string.IsNullOrEmpty(anno)) continue;

                // Boxes are picked by plain substring match on the raw issue date. For example,
                // year "2024" selects "15.03.2024".
                var moneyBoxToAdd = moneyBoxList.Where(moneyBox => moneyBox.invoiceIssueDate.Contains(anno));
                // Within a year, boxes are ordered by parsed issue date, latest first.
                moneyBoxToAdd = moneyBoxToAdd.OrderByDescending(q => DataFormatter.TryParse(q.invoiceIssueDate, "")).ToList();
                dicSection.Add(anno, moneyBoxToAdd.ToList());
            }

            // Keys are sorted as strings. For four-digit years this matches numeric order, giving
            // "2024" before "2023".
            return dicSection.OrderByDescending(key => key.Key).ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);
        }

        public static Dictionary<string, string> GetListaAnniFromMoneyBox(List<MoneyBox> moneyBoxList)
        {
            Dictionary<string, string> resultDictionary = new Dictionary<string, string>();
            try
            {
                foreach (MoneyBox moneyBoxItem in moneyBoxList)
                {
                    // Each issue date is parsed and reduced to its year. The dictionary removes
                    // duplicates, so ten boxes from two years give two keys.
                    string anno = DataFormatter.TryParse(moneyBoxItem.invoiceIssueDate, "").Year.ToString() ?? "";
                    if (!resultDictionary.ContainsKey(anno))
                    {
                        resultDictionary.Add(anno, anno);
                    }
                }
            }
            catch
            {
                Logger.Log("Errore GetListaAnniMoneyBox");
            }
            return resultDictionary;
        }

        public static List<ModelStoricoEBox> GetModelFromDictionary(Dictionary<string, List<MoneyBox>> dictionary)
        {
            // The result always starts with three items: a card, the fixed "Movimenti mensili"
            // header and a description from app config. Each year then adds a header and one
            // STORICO row per box, so {"2024": [a, b]} gives six items.
            List<ModelStoricoEBox> listSection = new List<ModelStoricoEBox>();
            ModelStoricoEBox cardSection = new ModelStoricoEBox();
            cardSection.typeSection = TypeEBox.CARD;
            listSection.Add(cardSection);

            ModelStoricoEBox movementHeader = new ModelStoricoEBox();
            movementHeader.year = "Movimenti mensili";
            movementHeader.typeSection = TypeEBox.HEADER;
            listSection.Add(movementHeader);

            var app = SessionManager.Instance.AppConfig.app;
            ModelStoricoEBox movementDescription = new ModelStoricoEBox();
            movementDescription.otherInfo = app.subscription.storicoEboxMovementDescription;
            movementDescription.typeSection = TypeEBox.OTHER_INFO;
            listSection.Add(movementDescription);
            foreach (var key in dictionary.Keys)
            {
                ModelStoricoEBox headSection = new ModelStoricoEBox();
                headSection.year = key;
                headSection.typeSection = TypeEBox.HEADER;
                listSection.Add(headSection);

                foreach (MoneyBox moneyBox in dictionary[key])
                {
                    ModelStoricoEBox row = new ModelStoricoEBox();
                    row.moneyBox = moneyBox;
                    row.typeSection = TypeEBox.STORICO;

                    listSection.Add(row);
                }
            }

            return listSection;
        }

        public static string GetMonthFromInvoiceDate(string refPeriodStartDate, string refPeriodEndDate)
        {
            string monthStartDate = GetMonthFromDate(refPeriodStartDate);
            string monthEndDate = GetMonthFromDate(refPeriodEndDate);
            // Only month names are compared, so start and end dates in the same month of different
            // years give a single name. Different months give a range such as "Gennaio -
            // Febbraio".
            if (monthStartDate.Equals(monthEndDate))
            {
                return monthStartDate.CapitalizeFirstLetter();
            }
            else
            {
                return monthStartDate.CapitalizeFirstLetter() + " - " + monthEndDate.CapitalizeFirstLetter();
            }
        }

        public static string GetMonthFromDate(string date)
        {
            var ci = new CultureInfo("it-IT");
            DateTimeFormatInfo dtfi = ci.DateTimeFormat;
            // Under it-IT, "MMMM" gives the full Italian month name in lower case. For example,
            // "15.03.2024" becomes "marzo".
            return DataFormatter.TryParse(date, "dd.MM.yyyy").ToString("MMMM", dtfi);
        }

        public static int GetYearFromDate(string date)
        {
            return DataFormatter.TryParse(date, "dd.MM.yyyy").Year;
        }

        public static int GetMonthIntFromDate(string date)
        {
            return DataFormatter.TryParse(date, "dd.MM.yyyy").Month;
        }

        public static BalanceFormatted FormatBalance(string saldo)
        {
            BalanceFormatted balanceFormatted = new BalanceFormatted();
            if (!string.IsNullOrEmpty(saldo))
            {
                // A trailing minus is moved to the front, so "12.50-" becomes "-12.50".
                if (saldo.EndsWith("-"))
                {
                    saldo = "-" + saldo.Substring(0, saldo.Length - 1);
                }
                string[] result = saldo?.Split(new char[] { '.' });
                if (result != null)
                {
                    // Negative amounts keep their sign and are shown in red. For "-12.50" the
                    // integer part is "-12" and the decimal part is ",50".
                    if (result[0].StartsWith("-"))
                    {
                        balanceFormatted.integerPart = result[0];
                        balanceFormatted.textColor = "#FA1D1D";
                        balanceFormatted.isPositive = false;
                    }
                    else
                    {
                        // Non-negative amounts get a "+" prefix and green, except zero. Zero, for
                        // example "0.00", stays "0" and grey.
                        balanceFormatted.integerPart = CheckZero(saldo) ? result[0] : "+" + result[0];
                        balanceFormatted.textColor = CheckZero(saldo) ? "#7F7F7F" : ColorApp.GREEN_PROGRESS_EBOX;
                        balanceFormatted.isPositive = true;
                    }

                    if (result.Length > 1)
                    {
                        // The decimal part is shown with an Italian comma. With no dot,
                        // decimalPart keeps its default value.
                        balanceFormatted.decimalPart = "," + result[1];
                    }
                }
            }

            return balanceFormatted;
        }

        public static bool CheckZero(string input)
        {
            bool isZero = false;
            try
            {
                // The culture is chosen by the separator: a dot parses as en-US and otherwise
                // it-IT, so "0,00" is read as zero. A parse failure is logged and returns false.
                double value = double.Parse(input, NumberStyles.Float, input.Contains(".") ? new CultureInfo("en-US") : new CultureInfo("it-IT"));
                isZero = value == 0;
            }
            catch (Exception ex)
            {
                Logger.Log("CheckZero Exception " + ex.Message);
            }

            return isZero;
        }

        public static int GetNumberOfDaysFromMont(int year, int month)
        {
            // For example, (2024, 2) gives 29. A month outside 1–12 makes DaysInMonth throw
            // ArgumentOutOfRangeException.
            return DateTime.DaysInMonth(year, month);
        }
        public static string FormatDecimalImport(string importo)
        {
            string finalResult = importo;
            // Every dot becomes a comma, so "12.5" gives "12,5". A null argument throws at
            // Contains.
            if (importo.Contains("."))
            {
                finalResult = importo.Replace(".", ",");
            }
            return finalResult;
        }
    }
}
