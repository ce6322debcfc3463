/*
 * Plain data holders for the Ore Free screens. Giorno is one cell of a month grid, Mese groups a
 * month's cells with its row count and weekday offset, and AlertOreFree carries an alert's texts,
 * type, outcome and card. PresenterCalendarioOreFree fills Giorno and Mese, and the alert and edit
 * presenters build or receive AlertOreFree.
 */
using System;
using System.Collections.Generic;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.OreFree.MVP
{
    public class Giorno
    {
        public string primaLetteraDelGiorno { get; set; }


        /// <summary>
        /// mese.mm
        /// </summary>
        /// <value>The mese.</value>
        public int mese { get; set; }

        /// <summary>
        /// giorno.numeroGiorno
        /// </summary>
        /// <value>The numero giorno.</value>
        public string numeroGiorno { get; set; }

        public string nomeGiorno { get; set; }

        public bool isEnable { get; set; }
        public bool isHidden { get; set; }
        public bool isSelected { get; set; }
        public string colore { get; set; }

        public DateTime dateTime { get; set; }

        /// <summary>
        /// 1-based position of the owning month in the calendar's month list, since the month is
        /// added only after its cells are built.
        /// </summary>
        public int indiceLista { get; set; }




    }

    public class Mese
    {
        public string anno { get; set; }
        public string nome { get; set; }
        public string mm { get; set; }


        public List<Giorno> giorni { get; set; }




        public int colonne
        {
            // Always 7, one column per weekday from Monday to Sunday.
            get { return 7; }
        }

        /// <summary>
        /// Either 5 or 6, chosen by the calendar presenter from the weekday of the month's first
        /// day.
        /// </summary>
        public int righe { get; set; }

        /// <summary>
        /// Column of the 1st, from 0 for Monday to 6 for Sunday.
        /// </summary>
        public int indiceDiPartenza { get; set; }



    }

    public class AlertOreFree
    {
        public string Title { get; set; }
        public string Desc { get; set; }

        public string TitleButton { get; set; }
        public string TitleFooter { get; set; }

        public bool isVisibleFooter { get; set; }

        public TypeAlertOreFree TypeAlert { get; set; }

        public bool isOkResult { get; set; }

        public Card card { get; set; }

        /// <summary>
        /// An alert built without further setup shows its footer and has the Info type.
        /// </summary>
        public AlertOreFree()
        {
            isVisibleFooter = true;
            TypeAlert = TypeAlertOreFree.Info;
        }
    }

    public class GestisciOreFree
    {

    }
}
