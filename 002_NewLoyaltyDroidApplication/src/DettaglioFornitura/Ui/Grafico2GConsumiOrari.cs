/*
 * Feeds one day's hourly readings to the shared bar chart and routes its tap callbacks to the
 * listener's hour methods. The hours argument sets the slot count, and there is no initial
 * selection.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using NewLoyalty.Consumi2G.Model;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    /// <summary>
    /// Hourly 2G consumption of one day, one bar per hour.
    /// </summary>
    public class Grafico2GConsumiOrari : Grafico2GBase
    {
        private IOnGraph2GListener listener;

        public Grafico2GConsumiOrari(Context context) : base(context)
        {
        }

        public Grafico2GConsumiOrari(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetData(List<Consumi2GOrari> consumi, string barColor, int hours, IOnGraph2GListener listener)
        {
            this.listener = listener;
            // A null list becomes empty, so the Select calls work; no bar is drawn, but the slot
            // count still comes from hours.
            consumi = consumi ?? new List<Consumi2GOrari>();
            // Taps are enabled whatever the data, and 0 means no bar starts selected.
            SetBars(consumi.Select(c => c.floatConsumption).ToList(), consumi.Select(c => c.isReal).ToList(), barColor, hours, true, 0);
        }

        protected override void OnBarTapped(int bar)
        {
            listener?.OnHourBarTapped(bar);
        }

        protected override void OnCloseToolTip()
        {
            listener?.OnHourCloseToolTip();
        }
    }
}
