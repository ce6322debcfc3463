/*
 * Builds the day-picker calendar: one Mese per month, from the month of
 * DataFormatter.FirstDayGraph through the month of DataFormatter.Yesterday. Each month is a
 * Monday-first grid of Giorno cells, and the finished list goes to the view. Both dates must be
 * set as yyyyMMdd strings before OnViewReady runs. The selected cell is tracked in
 * giornoSelezionato and mirrored into DataFormatter.DateVisible, which marks the cell as selected
 * the next time the grid is built. Confirming stores the tapped day in
 * DataFormatter.CalendardaySelected, where other screens read it.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Helper;
using NewLoyalty.OreFree.Interactor;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Utils;

namespace NewLoyalty.OreFree.MVP
{
    public class PresenterCalendarioOreFree
    {

        ICalendarioOreFree Iview;

        List<Mese> mesi;

        Giorno giornoSelezionato;



        /// <summary>
        /// Maps lowercase Italian weekday names, as produced by the it-IT "dddd" format, to grid
        /// columns with Monday as 0, matching the order of the header letters set in OnViewReady.
        /// </summary>
        public static Dictionary<string, int> GetGiorniDellaSettimana()
        {
            var copyGioriDellaSettimana = new Dictionary<string, int>();


            copyGioriDellaSettimana.Add("lunedì", 0);   //1
            copyGioriDellaSettimana.Add("martedì", 1);  //2
            copyGioriDellaSettimana.Add("mercoledì", 2);   //3
            copyGioriDellaSettimana.Add("giovedì", 3);    //4
            copyGioriDellaSettimana.Add("venerdì", 4);   //5
            copyGioriDellaSettimana.Add("sabato", 5);    //6
            copyGioriDellaSettimana.Add("domenica", 6);  //7



            return copyGioriDellaSettimana;
        }

        public PresenterCalendarioOreFree(ICalendarioOreFree Iview)
        {
            this.Iview = Iview;
            // The confirm footer stays disabled until a day is tapped.
            this.Iview.SetFooterEnable(false);
        }


        public void OnViewReady()
        {
            mesi = new List<Mese>();

            var letterDaAggiungere = new List<string> { "L", "M", "M", "G", "V", "S", "D" };

            this.Iview.SetHeaderDay(letterDaAggiungere);
            // The last selectable day is yesterday.
            var dateMow = DataFormatter.TryParse(DataFormatter.Yesterday, "yyyyMMdd");

            var firstDayGraph = DataFormatter.TryParse(DataFormatter.FirstDayGraph, "yyyyMMdd");

            var dateMin = firstDayGraph;

            var dateMax = dateMow;

            var confronto = dateMin.CompareTo(dateMax);
            // A do-while, so at least one month is built even when the start date is after
            // yesterday.
            do
            {
                var mese = new Mese();

                // On the first pass this date can be mid-month; later passes start on the 1st of
                // the next month.
                var date = firstDayGraph.ToString("dd/MM/yyyy");

                var numberDayTotal = DataFormatter.NumeroDiGiorni(date);

                var numberDayVisible = 45;

                mese.anno = DataFormatter.GetYear(date);
                mese.nome = DataFormatter.GetMounth(date);
                mese.mm = DataFormatter.GetMounth(date, false);
                mese.giorni = new List<Giorno>();

                var giornoPartenzaDaMostrare = "01/" + mese.mm + "/" + mese.anno;

                var dayString = DataFormatter.TodaySoloGiornoFormatted(giornoPartenzaDaMostrare);

                var primoDelMese = "01/" + mese.mm + "/" + mese.anno;

                Logger.Log("**** PRIMO DEL MESE **** " + primoDelMese);

                var di = GetGiorniDellaSettimana();

                // A grid starting on Saturday or Sunday needs 6 rows, because a 31-day month
                // starting Saturday fills 5 + 31 = 36 cells, more than 35. Any other start fits in
                // 5 rows, since at most 4 + 31 = 35 cells.
                switch (dayString.ToLower())
                {
                    case "sabato":
                        numberDayVisible = 42;
                        mese.righe = 6;
                        break;
                    case "domenica":
                        numberDayVisible = 42;
                        mese.righe = 6;
                        break;
                    default:
                        numberDayVisible = 35;
                        mese.righe = 5;
                        break;
                }

                var indexPart = 0;

                // An unknown weekday name leaves the offset at 0.
                di.TryGetValue(dayString.ToLower(), out indexPart);
                mese.indiceDiPartenza = indexPart;

                var daInserire = 1;
                for (int j = 0; j < numberDayVisible; j++)
                {

                    try
                    {
                        // Leading cells before the 1st get day 0 and are hidden. daInserire is
                        // reset here and incremented after each cell, so with offset 2, cells 0
                        // and 1 show 0 and cell 2 shows 1.
                        if (j < indexPart)
                        {
                            daInserire = 0;
                        }
                        var cal = new Giorno();


                        var formatNumberString = daInserire.ToString() ?? "";

                        // Pads single digits, so day 5 becomes "05" and the string parses as
                        // dd/MM/yyyy.
                        formatNumberString = formatNumberString.Length != 1 ? (daInserire.ToString() ?? "") : "0" + daInserire.ToString();

                        giornoPartenzaDaMostrare = formatNumberString + "/" + mese.mm + "/" + mese.anno;
                        cal.nomeGiorno = DataFormatter.TodaySoloGiornoFormatted(giornoPartenzaDaMostrare);
                        cal.primaLetteraDelGiorno = cal.nomeGiorno.Substring(0, 1).ToUpper();
                        cal.numeroGiorno = daInserire.ToString() ?? "";
                        cal.isEnable = daInserire != 0;
                        cal.isHidden = daInserire == 0;
                        cal.mese = Int32.Parse(mese.mm);
                        cal.colore = "#7F7F7F";
                        cal.indiceLista = mesi.Count + 1;

                        // Days before the graph start or after yesterday are greyed and disabled,
                        // though they stay visible.
                        if (firstDayGraph.CompareTo(DataFormatter.TryParse(giornoPartenzaDaMostrare, "dd/MM/yyyy")) == 1 || DataFormatter.TryParse(giornoPartenzaDaMostrare, "dd/MM/yyyy").CompareTo(dateMow) == 1)
                        {
                            cal.colore = "#DDDDDD";
                            cal.isEnable = false;
                        }


                        // Cells past the month's end are blanked: for a 30-day month starting
                        // Sunday (offset 6), cells 36 to 41 are hidden.
                        if (j >= numberDayTotal + indexPart)
                        {
                            cal.nomeGiorno = string.Empty;
                            cal.primaLetteraDelGiorno = string.Empty;
                            cal.isHidden = true;
                            cal.numeroGiorno = "0";
                            cal.isEnable = false;
                        }
                        cal.dateTime = DataFormatter.TryParse(giornoPartenzaDaMostrare, "dd/MM/yyyy");

                        cal.isSelected = DataFormatter.DateVisible == cal.dateTime.ToString("yyyyMMdd");

                        // Only the first cell that matches DateVisible is kept, so a later tap can
                        // clear it.
                        if (this.giornoSelezionato == null)
                        {
                            this.giornoSelezionato = cal.isSelected ? cal : null;
                        }





                        mese.giorni.Add(cal);
                        daInserire++;



                    }
                    catch (Exception e)
                    {
                        // A cell that throws is logged and skipped, which leaves the month with
                        // fewer cells.
                        Logger.Log(e);
                    }
                }
                mesi.Add(mese);
                // MounthPlus returns yyyyMMdd, so the 1st of the next month is parsed in that
                // format. If yesterday is 15 March, the 1st of April compares greater and the loop
                // stops after March; if yesterday is 1 April, April is built too.
                firstDayGraph = DataFormatter.TryParse(DataFormatter.MounthPlus(primoDelMese, "1"), "dd/MM/yyyy");

                Logger.Log("DATE NOW :" + firstDayGraph.ToString() + " COMPARE :" + dateMax.ToString());
                confronto = firstDayGraph.CompareTo(dateMax);
                Logger.Log("Result Compare " + confronto.ToString());
            } while (confronto == -1 || confronto == 0);
            this.Iview.SetMesi(mesi, "Scegli un giorno", "Conferma");

        }

        public void TapCalendario(Giorno giorno)
        {
            // Tapping the day that is already selected does nothing; otherwise the previous
            // selection is cleared and the footer is enabled.
            if (!giorno.isSelected)
            {
                giorno.isSelected = true;
                if (giornoSelezionato != null)
                {
                    this.giornoSelezionato.isSelected = false;
                }
                this.giornoSelezionato = giorno;
                DataFormatter.DateVisible = giorno.dateTime.ToString("yyyyMMdd");
                this.Iview.SetFooterEnable(true);
                this.Iview.ReloadTable();
            }
        }

        public void TapConferma(Giorno giorno)
        {

            ConstantAnalytics.TracciaOreFree(ConstantAnalytics.OreFree.TrackAction_ChangeDayGraphic);

            // Stores the day passed in, not giornoSelezionato.
            DataFormatter.CalendardaySelected = giorno;
            this.Iview.ClosePage();
        }
        public void TapBack()
        {
            this.Iview.ClosePage();
        }
    }
}
