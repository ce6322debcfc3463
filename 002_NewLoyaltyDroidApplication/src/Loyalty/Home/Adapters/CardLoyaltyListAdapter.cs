/*
 * Binds a list of Tile objects to card views in a RecyclerView and reports taps on a card through
 * a listener interface. The adapter keeps a reference to the caller's list and reads it directly.
 * When RefreshList is called, it copies new items into that same list instance. Each CardHolder
 * looks up its child views once and then fills them in BindCard. A card's background is a
 * two-colour gradient with a remote image over it. The tile's card type then reveals either the
 * generic text layout or the wallet layout.
 */
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Loyalty.Home;
using Com.Bumptech.Glide;
using NewLoyalty.Utils;

namespace NewLoyalty.Droid.Application.Loyalty.Home.Adapters
{
    /// <summary>
    /// ItemCount reads the list held by the adapter directly, so a caller that keeps a reference to
    /// that list can change it and then call NotifyDataSetChanged itself.
    /// </summary>
    public class CardLoyaltyListAdapter : RecyclerView.Adapter
    {
        public interface ICardLoyaltyListListener
        {
            /// <summary>
            /// Receives the tile most recently bound to the tapped holder.
            /// </summary>
            void OnCardClick(Tile tile);
        }

        private List<Tile> listCards;
        private ICardLoyaltyListListener listener;

        /// <summary>
        /// The list is stored by reference, not copied, and may be null. A null list shows as zero
        /// items through ItemCount.
        /// </summary>
        public CardLoyaltyListAdapter(List<Tile> listCards, ICardLoyaltyListListener listener)
        {
            this.listCards = listCards;
            this.listener = listener;
        }

        public void RefreshList(List<Tile> listCards)
        {
            // A null argument is ignored, so the current items and the view stay as they are.
            if (listCards == null)
            {
                return;
            }

            // The existing list instance is refilled rather than replaced, so any other holder of
            // the same reference sees the new items too.
            this.listCards.Clear();
            this.listCards.AddRange(listCards);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Gives 0 when the list is null, so a RecyclerView can be attached before any data
        /// arrives.
        /// </summary>
        public override int ItemCount => listCards?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            => (holder as CardHolder).BindCard(listCards[position]);

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Every view type inflates the same card layout. The adapter's listener is passed into
            // each holder so taps go back to it.
            return new CardHolder(LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.item_home_card_loyalty, parent, false), listener);
        }

        /// <summary>
        /// A holder is reused for different positions, so BindCard must overwrite every field it
        /// shows and hide the layout it does not use.
        /// </summary>
        public class CardHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private CardView cardView;
            private RelativeLayout genericItemRl;
            private ImageView backgroundImageIv;
            private TextView titleTv;
            private TextView subTitleTv;
            private TextView descriptionTv;
            private RelativeLayout walletItemRl;
            private TextView walletDayLeftTv;
            private TextView walletTitleTv;
            private TextView walletSubTitleTv;
            private TextView walletAvailableTv;
            private TextView walletAvailableTxtTv;
            private TextView walletAvailableValueTv;
            private View walletSeparator;
            private TextView walletExpiringTv;
            private TextView walletExpiringTxtTv;
            private TextView walletExpiringValueTv;
            private ICardLoyaltyListListener listener;
            private Android.Content.Context context;
            /// <summary>
            /// Holds the last tile passed to BindCard. OnClick sends this value, so it is null
            /// until the first bind.
            /// </summary>
            private Tile tile;

            public CardHolder(View itemView, ICardLoyaltyListListener listener) : base(itemView)
            {
                context = itemView.Context;
                this.listener = listener;
                // The whole item view is the click target, not just the inner card, so a tap
                // anywhere on the row calls OnClick.
                itemView.SetOnClickListener(this);
                cardView = itemView.FindViewById<CardView>(Resource.Id.cardView_cv);
                genericItemRl = itemView.FindViewById<RelativeLayout>(Resource.Id.genericItem_rl);
                backgroundImageIv = itemView.FindViewById<ImageView>(Resource.Id.backgroundImage_iv);
                titleTv = itemView.FindViewById<TextView>(Resource.Id.title_tv);
                subTitleTv = itemView.FindViewById<TextView>(Resource.Id.subtitle_tv);
                descriptionTv = itemView.FindViewById<TextView>(Resource.Id.description_tv);
                walletItemRl = itemView.FindViewById<RelativeLayout>(Resource.Id.walletItem_rl);
                walletDayLeftTv = itemView.FindViewById<TextView>(Resource.Id.walletDayLeft_tv);
                walletTitleTv = itemView.FindViewById<TextView>(Resource.Id.walletTitle_tv);
                walletSubTitleTv = itemView.FindViewById<TextView>(Resource.Id.walletSubTitle_tv);
                walletAvailableTv = itemView.FindViewById<TextView>(Resource.Id.walletAvailable_tv);
                walletAvailableTxtTv = itemView.FindViewById<TextView>(Resource.Id.walletAvailableTxt_tv);
                walletAvailableValueTv = itemView.FindViewById<TextView>(Resource.Id.walletAvailableValue_tv);
                walletSeparator = itemView.FindViewById<View>(Resource.Id.walletSeparator_view);
                walletExpiringTv = itemView.FindViewById<TextView>(Resource.Id.walletExpiring_tv);
                walletExpiringTxtTv = itemView.FindViewById<TextView>(Resource.Id.walletExpiringTxt_tv);
                walletExpiringValueTv = itemView.FindViewById<TextView>(Resource.Id.walletExpiringValue_tv);
            }

            /// <summary>
            /// Sets the gradient, then the remote image, then one of the two content layouts chosen
            /// by tipoCard. If tipoCard is neither OTHER nor WALLET, both layouts stay hidden. Any
            /// exception is caught and logged, which leaves the card partly filled.
            /// </summary>
            public void BindCard(Tile tile)
            {
                try
                {
                    // Must run first, because a recycled holder may still show the layout from its
                    // previous tile. Without this step, a wallet card reused for an OTHER card
                    // would show both layouts.
                    ResetVisibility();
                    this.tile = tile;
                    // Builds a rectangle shaded from bgGradient1 at the top-left to bgGradient2 at
                    // the bottom-right. It is set as the view's background, so it shows behind or
                    // around the Glide image.
                    var gradient = new GradientDrawable();
                    int[] colorArr = { (int)Tools.GetColor(tile.bgGradient1), (int)Tools.GetColor(tile.bgGradient2) };
                    gradient.SetColors(colorArr);
                    gradient.SetGradientType(GradientType.LinearGradient);
                    gradient.SetOrientation(GradientDrawable.Orientation.TlBr);
                    gradient.SetShape(ShapeType.Rectangle);
                    backgroundImageIv.SetBackgroundDrawable(gradient);
                    // Glide loads the image asynchronously into the same ImageView. The gradient
                    // shows until the image arrives, or stays if loading fails.
                    Glide.With(context).Load(Tools.GetUrl(tile?.bgImage)).Into(backgroundImageIv);

                    if (tile.tipoCard == CardType.OTHER)
                    {
                        genericItemRl.Visibility = ViewStates.Visible;
                        titleTv.Text = tile?.title;
                        titleTv.SetTextColor(Tools.GetColor(tile?.textColorHi));
                        subTitleTv.Text = tile?.subtitle;
                        subTitleTv.SetTextColor(Tools.GetColor(tile?.textColorLow));
                        descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(tile?.description);
                        descriptionTv.SetTextColor(Tools.GetColor(tile?.textColorLow));
                    }
                    else if (tile.tipoCard == CardType.WALLET)
                    {
                        // Wallet cards use textColorHi for the key figures and titles, and
                        // textColorLow for labels and the separator line.
                        walletItemRl.Visibility = ViewStates.Visible;
                        walletDayLeftTv.Text = tile?.daysLeft;
                        walletDayLeftTv.SetTextColor(Tools.GetColor(tile?.textColorHi));
                        walletTitleTv.Text = tile?.title;
                        walletTitleTv.SetTextColor(Tools.GetColor(tile?.textColorHi));
                        walletSubTitleTv.Text = tile?.subtitle;
                        walletSubTitleTv.SetTextColor(Tools.GetColor(tile?.textColorLow));
                        walletAvailableTv.Text = tile?.wallet?.available;
                        walletAvailableTv.SetTextColor(Tools.GetColor(tile?.textColorLow));
                        // These two labels are fixed text in code, not values from the tile.
                        walletAvailableTxtTv.Text = "Disponibili";
                        walletAvailableTxtTv.SetTextColor(Tools.GetColor(tile?.textColorLow));
                        walletAvailableValueTv.TextFormatted = Tools.GetSpannedFromHtml(tile?.wallet?.availableValue);
                        walletAvailableValueTv.SetTextColor(Tools.GetColor(tile?.textColorHi));
                        walletSeparator.SetBackgroundColor(Tools.GetColor(tile?.textColorLow));
                        walletExpiringTv.Text = tile?.wallet?.expiring;
                        walletExpiringTv.SetTextColor(Tools.GetColor(tile?.textColorLow));
                        walletExpiringTxtTv.Text = "In scadenza";
                        walletExpiringTxtTv.SetTextColor(Tools.GetColor(tile?.textColorLow));
                        walletExpiringValueTv.TextFormatted = Tools.GetSpannedFromHtml(tile?.wallet?.expiringValue);
                        walletExpiringValueTv.SetTextColor(Tools.GetColor(tile?.textColorHi));
                    }
                }
                catch (System.Exception e)
                {
                    // Only the stack trace is logged, and the card stays in whatever state it
                    // reached before the failure.
                    Logger.Log(e.StackTrace);
                }
            }

            /// <summary>
            /// Hides both content layouts. BindCard then shows at most one of them.
            /// </summary>
            public void ResetVisibility()
            {
                genericItemRl.Visibility = ViewStates.Gone;
                walletItemRl.Visibility = ViewStates.Gone;
            }

            public void OnClick(View v)
            {
                // If no listener was supplied, the tap is ignored.
                listener?.OnCardClick(tile);
            }
        }
    }
}
