using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using NewLoyalty.Subscription.Model;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    /// <summary>
    /// Daily consumption of a subscription's month, one bar per day; a tapped bar is reported by its
    /// index (day - 1), -1 when its tooltip is closed.
    /// </summary>
    public class GraficoConsumiSubscription : Grafico2GBase
    {
        private Action<int> onDayTapped;

        public GraficoConsumiSubscription(Context context) : base(context)
        {
        }

        public GraficoConsumiSubscription(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetData(List<InvoiceConsumption> consumi, string barColor, int monthDays, int daySelected, Action<int> onDayTapped)
        {
            this.onDayTapped = onDayTapped;
            SetBars(consumi.Select(c => c.floatConsumption).ToList(), consumi.Select(c => c.isReal).ToList(), barColor, monthDays, consumi.Count > 0, daySelected + 1);
        }

        protected override void OnBarTapped(int bar)
        {
            onDayTapped?.Invoke(bar);
        }

        protected override void OnCloseToolTip()
        {
            onDayTapped?.Invoke(-1);
        }
    }
}
