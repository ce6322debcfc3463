/*
 * Holds the chart's colours and fixed info titles, and turns a list of hourly kWh strings into 24
 * labelled columns. GetColonneGrafico pads the list with "0,000" up to 24 entries and builds one
 * ColonneGrafico per hour, each of which parses its string into a float value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NewLoyalty.OreFree.MVP.Models
{
    public class ModelGraficoConsumi
    {
        public string ColorRectGreen { get; set; }
        public string ColorRectMagenta { get; set; }
        public string ColorRectBlue { get; set; }
        public string ColorRectGray { get; set; }
        public string TitleInfoOne { get { return "Consumo stimato"; } }
        public string TitleInfoTwo { get { return "Di cui Ore Free"; } }
        public string TitleInfoThree { get { return "Spesa componente energia"; } }
        public string SubTitleInfoThree { get { return "Iva e imposte escluse"; } }
        public List<ColonneGrafico> ore { get; set; }

        public ModelGraficoConsumi()
        {

        }

        public List<ColonneGrafico> GetColonneGrafico(List<string> kwh)
        {
            int taglia = 0;

            // A null list yields 24 zero columns; padding appends to the caller's own list.
            if (kwh == null)
            {
                kwh = new List<string>();
                taglia = 24;
            }
            else if (kwh.Count < 24)
            {
                taglia = 24 - kwh.Count;
            }

            for (int i = 0; i < taglia; i++)
            {
                kwh.Add("0,000");
            }

            // With more than 24 entries no columns are built, and the previous ore is returned,
            // which is null on a first call.
            if (kwh != null && kwh.Count == 24)
            {
                this.ore = new List<ColonneGrafico>();

                for (int i = 0; i < 24; i++)
                {
                    string oraInizio = i.ToString("00");
                    string oraFine = (i + 1).ToString("00");
                    // Label example: i = 9 gives "Orario 09-10", and the last label is "Orario
                    // 23-24".
                    this.ore.Add(new ColonneGrafico("Orario " + oraInizio + "-" + oraFine, kwh[i]));
                }
            }

            return this.ore;
        }
    }

    public class ColonneGrafico
    {
        public string orario { get; set; }

        public string kwh { get; set; }

        public string kwhFormat { get; set; }

        public float valueKwh { get; set; }

        public string colore { get; set; }

        public ColonneGrafico(string orario, string kwh)
        {
            this.orario = orario;
            this.kwhFormat = kwh + " kwh";
            this.kwh = kwh;
            float value;
            // Comma decimals are turned into points for invariant parsing, so "1,250" gives 1.25;
            // anything unparseable gives 0.
            string temp = kwh.Replace(",", ".");
            this.valueKwh = float.TryParse(temp, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
            this.colore = "#00000";
        }
    }
}
