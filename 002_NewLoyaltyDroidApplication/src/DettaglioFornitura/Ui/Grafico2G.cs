using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using NewLoyalty.Consumi2G.Model;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    /// <summary>
    /// Daily 2G consumption of one month, one bar per day. While the data is in error or being
    /// updated the placeholder bars cannot be tapped.
    /// </summary>
    public class Grafico2G : Grafico2GBase
    {
        private IOnGraph2GListener listener;

        public Grafico2G(Context context) : base(context)
        {
        }

        public Grafico2G(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// daySelected is the presenter's day index, -1 for none.
        /// </summary>
        public void SetData(List<Consumi2GMensile> consumi, string barColor, int monthDays, bool inError, bool inUpdate, IOnGraph2GListener listener, int daySelected)
        {
            this.listener = listener;
            consumi = consumi ?? new List<Consumi2GMensile>();
            SetBars(consumi.Select(c => c.floatConsumption).ToList(), consumi.Select(c => c.isReal).ToList(), barColor, monthDays, !inError && !inUpdate, daySelected + 1);
        }

        protected override void OnBarTapped(int bar)
        {
            listener?.OnDayBarTapped(bar);
        }

        protected override void OnCloseToolTip()
        {
            listener?.OnDayCloseToolTip();
        }
    }
}
