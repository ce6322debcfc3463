/*
 * Declares the abstract RecyclerView holder that card holders derive from, fixing the two
 * operations an adapter can call on them: binding a card and resetting view visibility.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Android.Content;
using Android.Runtime;
using static NewLoyalty.Forniture.Model.CardResponse;
using Android.Widget;
using NewLoyalty.Forniture.Service;
using AndroidX.CardView.Widget;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Text.Style;
using Android.Text;
using NewLoyalty.Utils.Core;
using NewLoyalty.Forniture.Utility;
using NewLoyalty.Utils;
using NewLoyalty.Managers;
using NewLoyalty.Models.PushNotification;
using Java.Lang;
using ModernHttpClient;
using System.Net.Http;
using Android.Util;
using Android.Graphics.Drawables.Shapes;
using Com.Bumptech.Glide;

namespace NewLoyalty.Droid.Application.Commons.Adapters.CardFornitureHolders
{
    public abstract class CardFornitureGenericHolder : RecyclerView.ViewHolder
    {
        public abstract void BindCard(Card card, bool isSpecialCard = false);
        /// <summary>
        /// Puts the holder's views back to their default visibility; CardFornitureHolder calls it
        /// at the start of its plain-layout binding.
        /// </summary>
        public abstract void ResetVisibility();
        public CardFornitureGenericHolder(View itemView) : base(itemView) { }
    }
}
