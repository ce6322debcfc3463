/*
 * Builds the flat row list of a RecyclerView from three parts: heads before the supply cards and
 * tails after them, both rebuilt from the current flags on every call. CardAt and SpecialAt turn
 * an adapter position into either a supply card or a special kind. GetItemViewType uses CardAt's
 * null result to choose the single special holder type. OnCreateViewHolder picks a layout, and
 * OnBindViewHolder routes each holder to its data. Clicks go back to the listener. The setters
 * change the shared flags and refresh the whole list, because positions shift whenever a head or
 * tail appears or disappears.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Commons.Adapters.CardFornitureHolders;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Forniture.Presenter;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.Droid.Application.Commons.Adapters
{
    /// <summary>
    /// Home list of supply cards. The informative card, when set, comes first; after the supplies
    /// come the assistance card, the fibre card, the Eumetra card and the button that orders the
    /// cards, each only while it is enabled.
    /// </summary>
    public class CardFornitureListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The order of these members does not set the display order; Heads and Tails do.
        /// </summary>
        private enum SpecialCard { Informativa, Assistenza, Fibra, Eumetra, Order }

        private readonly List<Card> list;
        private readonly ICardFornitureListListener listener;
        private readonly CardEumetra cardEumetra;
        /// <summary>
        /// Null until SetCardInformativa is called; while it is null, no head row exists.
        /// </summary>
        private CardInformativa cardInformativa;
        /// <summary>
        /// True removes the fibre card from the tails.
        /// </summary>
        private bool placeHolderFibraHidden;

        /// <summary>
        /// The list and the Eumetra card are held by reference, so changes the caller makes show at
        /// the next notify. A null list counts as empty.
        /// </summary>
        public CardFornitureListAdapter(List<Card> list, ICardFornitureListListener listener, bool placeHolderFibraHidden, CardEumetra cardEumetra)
        {
            this.list = list;
            this.listener = listener;
            this.placeHolderFibraHidden = placeHolderFibraHidden;
            this.cardEumetra = cardEumetra;
        }

        /// <summary>
        /// A full refresh is needed because hiding or showing the fibre card changes ItemCount and
        /// moves every later tail.
        /// </summary>
        public void SetPlaceHolderFibraItemHidden(bool hidden)
        {
            placeHolderFibraHidden = hidden;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Passing null removes the head row and shifts every supply card up by one position.
        /// </summary>
        public void SetCardInformativa(CardInformativa cardInformativa)
        {
            this.cardInformativa = cardInformativa;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// At most one head exists, so every supply card starts at position 0 or 1.
        /// </summary>
        private List<SpecialCard> Heads()
        {
            var heads = new List<SpecialCard>();
            if (cardInformativa != null) heads.Add(SpecialCard.Informativa);
            return heads;
        }

        /// <summary>
        /// The presenter's static flags are read on each call, so a flag change shows only once the
        /// adapter is queried again.
        /// </summary>
        private List<SpecialCard> Tails()
        {
            var tails = new List<SpecialCard>();
            if (ForniturePresenter.isAssistenzaEnable) tails.Add(SpecialCard.Assistenza);
            if (!placeHolderFibraHidden) tails.Add(SpecialCard.Fibra);
            if (cardEumetra != null && cardEumetra.IsVisible) tails.Add(SpecialCard.Eumetra);
            if (ForniturePresenter.isOrderEnable) tails.Add(SpecialCard.Order);
            return tails;
        }

        /// <summary>
        /// A null list is read as zero cards.
        /// </summary>
        private int CardCount => list?.Count ?? 0;

        /// <summary>
        /// For example, with an informative card, 3 supplies and only assistance and order enabled,
        /// the count is 1 + 3 + 2 = 6.
        /// </summary>
        public override int ItemCount => Heads().Count + CardCount + Tails().Count;

        /// <summary>
        /// Returns null for any position outside the card range, and callers treat that null as
        /// "special row". With one head, position 0 gives null and positions 1 to 3 give list[0] to
        /// list[2].
        /// </summary>
        private Card CardAt(int position)
        {
            int index = position - Heads().Count;
            return index >= 0 && index < CardCount ? list[index] : null;
        }

        /// <summary>
        /// Only valid for non-card positions. In the six-row example, position 4 gives Tails()[4 -
        /// 1 - 3 = 0], which is assistance, and position 5 gives the order button.
        /// </summary>
        private SpecialCard SpecialAt(int position)
        {
            var heads = Heads();
            return position < heads.Count ? heads[position] : Tails()[position - heads.Count - CardCount];
        }

        /// <summary>
        /// The checks run in order, so a card that is both RVC and subscription is typed as RVC.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var card = CardAt(position);
            if (card == null) return (int)CardHolderType.Special;
            if (card.isRvc) return (int)CardHolderType.IsRvc;
            if (card.isSubscription) return (int)CardHolderType.FornitureSubscription;
            return (int)(card.IsSmallCardFibra ? CardHolderType.FornitureSmall : CardHolderType.Forniture);
        }

        /// <summary>
        /// FornitureSmall and Forniture both fall to the default layout. The two bools differ only
        /// between the RVC and subscription holders.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var inflater = LayoutInflater.From(parent.Context);
            switch ((CardHolderType)viewType)
            {
                case CardHolderType.IsRvc:
                    return new CardFornitureHolder(inflater.Inflate(Resource.Layout.item_card_forniture_rvc, parent, false), false, true, listener);
                case CardHolderType.FornitureSubscription:
                    return new CardFornitureHolder(inflater.Inflate(Resource.Layout.item_card_forniture_subscription, parent, false), true, false, listener);
                case CardHolderType.Special:
                    return new SpecialCardHolder(inflater.Inflate(Resource.Layout.item_card_special, parent, false), listener);
                default:
                    return new CardFornitureHolder(inflater.Inflate(Resource.Layout.item_card_forniture, parent, false), false, false, listener);
            }
        }

        /// <summary>
        /// Any holder that is not a supply-card holder is taken to be the special holder created
        /// for CardHolderType.Special.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is CardFornitureGenericHolder cardHolder)
            {
                cardHolder.BindCard(CardAt(position));
            }
            else
            {
                (holder as SpecialCardHolder).Bind(SpecialAt(position), cardInformativa, cardEumetra);
            }
        }

        /// <summary>
        /// OnSpecialCardClick is the callback for the assistance card.
        /// </summary>
        public interface ICardFornitureListListener
        {
            void OnItemClick(Card card);
            void OnCardInformativaClick();
            void OnSpecialCardClick();
            void OnFibraCardClick();
            void OnEumetraCardClick();
            void OnOrderButtonClick();
        }

        /// <summary>
        /// One layout serves all five special kinds; each Bind refills or hides its views.
        /// </summary>
        private class SpecialCardHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly View card;
            private readonly ImageView imageIv;
            private readonly TextView titleTv, descrTv;
            private readonly ICardFornitureListListener listener;
            /// <summary>
            /// Stored at bind time so OnClick can route a tap on the recycled view to the right
            /// callback.
            /// </summary>
            private SpecialCard kind;

            public SpecialCardHolder(View itemView, ICardFornitureListListener listener) : base(itemView)
            {
                this.listener = listener;
                itemView.SetOnClickListener(this);
                card = itemView.FindViewById<View>(Resource.Id.card);
                imageIv = itemView.FindViewById<ImageView>(Resource.Id.imageIv);
                titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
                descrTv = itemView.FindViewById<TextView>(Resource.Id.descrTv);
            }

            /// <summary>
            /// All four values start as null, so fields the kind leaves unset never carry over from
            /// an earlier bind. The order button, for example, shows only its title, with the
            /// description and image hidden.
            /// </summary>
            public void Bind(SpecialCard kind, CardInformativa informativa, CardEumetra eumetra)
            {
                this.kind = kind;
                string title = null, descr = null, color = null, image = null;
                switch (kind)
                {
                    case SpecialCard.Informativa:
                        descr = informativa.body; color = informativa.backgroundColor; image = informativa.bgImgUrl;
                        break;
                    case SpecialCard.Assistenza:
                        title = ForniturePresenter.TITLE_ASSISTENZA; descr = ForniturePresenter.TITLE_DESC; color = ForniturePresenter.COLOR_ASSISTENZA;
                        break;
                    case SpecialCard.Fibra:
                        title = ForniturePresenter.TITLE_FIBRA; descr = ForniturePresenter.TITLE_DESC_FIBRA; color = ForniturePresenter.COLOR_FIBRA; image = ForniturePresenter.IMG_FIBRA;
                        break;
                    case SpecialCard.Eumetra:
                        title = eumetra.Title; descr = eumetra.Description; image = eumetra.ImgUrl;
                        break;
                    case SpecialCard.Order:
                        title = "Ordina le tue forniture";
                        break;
                }
                // Title and description are parsed as HTML, and their views are hidden when the
                // text is empty.
                titleTv.TextFormatted = Tools.GetSpannedFromHtml(title);
                titleTv.Visibility = string.IsNullOrEmpty(title) ? ViewStates.Gone : ViewStates.Visible;
                descrTv.TextFormatted = Tools.GetSpannedFromHtml(descr);
                descrTv.Visibility = string.IsNullOrEmpty(descr) ? ViewStates.Gone : ViewStates.Visible;
                card.SetBackgroundColor(Tools.GetColor(color));
                // When the image is empty, the view is hidden and no load is started.
                imageIv.Visibility = string.IsNullOrEmpty(image) ? ViewStates.Gone : ViewStates.Visible;
                if (!string.IsNullOrEmpty(image))
                {
                    Com.Bumptech.Glide.Glide.With(ItemView.Context).Load(Tools.GetUrl(image)).Into(imageIv);
                }
            }

            /// <summary>
            /// Each kind maps to exactly one listener callback, and a null listener ignores the
            /// tap.
            /// </summary>
            public void OnClick(View v)
            {
                switch (kind)
                {
                    case SpecialCard.Informativa: listener?.OnCardInformativaClick(); break;
                    case SpecialCard.Assistenza: listener?.OnSpecialCardClick(); break;
                    case SpecialCard.Fibra: listener?.OnFibraCardClick(); break;
                    case SpecialCard.Eumetra: listener?.OnEumetraCardClick(); break;
                    case SpecialCard.Order: listener?.OnOrderButtonClick(); break;
                }
            }
        }
    }
}
