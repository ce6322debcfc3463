/*
 * Lists the bill section of a supply detail as rows of four kinds chosen by TypeBollette: a
 * placeholder message with an optional spinner, an archive row, a header, or a bill with period,
 * amount, due date, status and an optional multibill notice. The adapter carries the subscription
 * and RVC flags into every bind, where they decide whether the info icon is shown. Each bind
 * resets the sections, returns early for the three non-bill kinds, and for bills sets the row
 * height from dimension resources. Row taps go to IBolletteListListener.OnItemClick,
 * multibill-text taps to OnMultibillClick, and info-icon taps to the section listener as
 * TipoSezioneFornitura.BOLLETTE.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    public class BolletteListAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// Every element is cast to SectionBollette when it is bound or looked ahead at, so the
        /// list may hold only that subtype; any other element throws InvalidCastException.
        /// </summary>
        private List<SezioneDettaglioFornitura> list;
        private readonly IBolletteListListener listener;

        private readonly ConsumiEffettuatiView.ISectionListener sectionListener;
        private readonly bool isSubscription;
        private readonly bool isRvc;

        public BolletteListAdapter(List<SezioneDettaglioFornitura> list, IBolletteListListener listener, bool isSubscription, bool isRvc, ConsumiEffettuatiView.ISectionListener sectionListener)
        {
            this.list = list;
            this.listener = listener;
            this.sectionListener = sectionListener;
            this.isSubscription = isSubscription; 
            this.isRvc = isRvc;
        }

        public override int ItemCount => list.Count;

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            (holder as BollettaHolder).BindBolletta(list, position, isSubscription, isRvc);
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.singleBollettaRecyclerView, parent, false);
            return new BollettaHolder(itemView, listener,sectionListener);
        }

        /// <summary>
        /// Both calls receive the SectionBollette last bound to the holder that was tapped.
        /// </summary>
        public interface IBolletteListListener
        {
            void OnItemClick(SectionBollette item);
            void OnMultibillClick(SectionBollette item);
        }

        public class BollettaHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, View.IOnClickListener
        {
            private RelativeLayout relativeLo;
            private RelativeLayout headerRl;
            private TextView headerTv;
            private RelativeLayout placeholderRl;
            private TextView placeholderTv;
            private ProgressBar progressBar;
            private RelativeLayout archivioRl;
            private TextView archivioTv;
            private LinearLayout bollettaRl;
            private TextView periodoTv;
            private TextView euroTv;
            private TextView scadenzaTv;
            private TextView statoTv;
            private View separatorView;
            private ImageView arrowImage;
            private TextView infoImage;

            private readonly IBolletteListListener listener;
            private readonly ConsumiEffettuatiView.ISectionListener sectionListener;

            private SectionBollette model;
            private readonly Context context;
            private LinearLayout multibillContent;
            private TextView multibill;

            /// <summary>
            /// Guards the one-time subscription of the info and multibill Click handlers; C# events
            /// add up, so without it each rebind of a recycled holder would attach another handler
            /// and fire the callbacks several times.
            /// </summary>
            private bool isFirstTime = true;
            public BollettaHolder(View itemView, IBolletteListListener listener, ConsumiEffettuatiView.ISectionListener sectionListener) : base(itemView)
            {
                context = itemView.Context;
                this.listener = listener;
                this.sectionListener = sectionListener;
                itemView.SetOnClickListener(this);
                relativeLo = itemView.FindViewById<RelativeLayout>(Resource.Id.RelativeLo);
                infoImage = itemView.FindViewById<TextView>(Resource.Id.InfoImage);
                arrowImage = itemView.FindViewById<ImageView>(Resource.Id.ArrowImage);


                headerRl = itemView.FindViewById<RelativeLayout>(Resource.Id.HeaderRl);
                headerTv = itemView.FindViewById<TextView>(Resource.Id.HeaderTv);
                placeholderRl = itemView.FindViewById<RelativeLayout>(Resource.Id.PlaceHolderBollettaRl);
                placeholderTv = itemView.FindViewById<TextView>(Resource.Id.PlaceHolderBollettaTv);
                progressBar = itemView.FindViewById<ProgressBar>(Resource.Id.ProgressBar);
                archivioRl = itemView.FindViewById<RelativeLayout>(Resource.Id.ArchivioRl);
                archivioTv = itemView.FindViewById<TextView>(Resource.Id.ArchivioTv);
                bollettaRl = itemView.FindViewById<LinearLayout>(Resource.Id.BollettaRl);
                periodoTv = itemView.FindViewById<TextView>(Resource.Id.PeriodoTv);
                euroTv = itemView.FindViewById<TextView>(Resource.Id.EuroTv);
                scadenzaTv = itemView.FindViewById<TextView>(Resource.Id.ScadenzaTv);
                statoTv = itemView.FindViewById<TextView>(Resource.Id.StatoTv);
                separatorView = itemView.FindViewById<View>(Resource.Id.SeparatorView);

                multibillContent =
                    itemView.FindViewById<LinearLayout>(Resource.Id.MultibillContentLinearLayout);
                multibill = itemView.FindViewById<TextView>(Resource.Id.MultibillTextView);
            }

            public void BindBolletta(List<SezioneDettaglioFornitura> list, int position, bool isSubscription, bool isRvc)
            {
                // Kept for the click callbacks; the explicit cast requires a SectionBollette at
                // this index.
                model = (SectionBollette)list[position];

                // ResetVisibility covers only the header, placeholder, archive, bill and separator
                // sections; the info icon and the multibill box are set further down.
                ResetVisibility();

                bool isPlaceholder = model?.typeBollette == TypeBollette.PLACEHOLDER;
                bool isArchivio = model?.typeBollette == TypeBollette.STORICO;
                bool isHeader = model?.typeBollette == TypeBollette.HEADER;


                // Arrow and separator start out visible; the placeholder and archive branches hide
                // them again.
                arrowImage.Visibility = ViewStates.Visible;
                separatorView.Visibility = ViewStates.Visible;

                // The info icon is shown only for subscriptions that are not RVC.
                if (isSubscription && !isRvc)
                {
                    infoImage.Visibility = ViewStates.Visible;
                }


                if (isFirstTime)
                {
                    isFirstTime = false;

                    infoImage.Click += (c, d) =>
                    {
                        sectionListener?.OnInfoClicked(TipoSezioneFornitura.BOLLETTE);
                    };
                    // Attached once, like the info icon's: the tap reports the row bound last.
                    multibill.Click += (c, d) =>
                    {
                        OnMultibillClick();
                    };
                }

                if (isPlaceholder)
                {
                    // A title over 60 characters is shown between two "<br>"; the model keeps its
                    // own title. The enlarged WrapContent height stays on the holder when it is
                    // reused for header or archive rows.
                    string title = model?.title;
                    if (model != null && model.title != null && model.title.Length > 60)
                    {
                        relativeLo.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,ViewGroup.LayoutParams.WrapContent);
                        title = "<br>"+model.title + "<br>";
                    }
                    placeholderTv.TextFormatted = Tools.GetSpannedFromHtml(title);

                    placeholderRl.Visibility = ViewStates.Visible;
                    // With a null or empty title the spinner is shown in place of text; any title
                    // hides it.
                    progressBar.Visibility = string.IsNullOrEmpty(model?.title) ? ViewStates.Visible : ViewStates.Gone;
                    arrowImage.Visibility = ViewStates.Gone;
                    return;
                }
                else if (isArchivio)
                {
                    // Archive row: title only, with no separator under it, while the arrow stays
                    // visible.
                    archivioTv.Text = model?.title;
                    archivioRl.Visibility = ViewStates.Visible;
                    separatorView.Visibility = ViewStates.Gone;
                    return;
                }
                else if (isHeader)
                {
                    // Header row keeps the arrow and the separator that were made visible above.
                    headerTv.Text = model?.title;
                    headerRl.Visibility = ViewStates.Visible;
                    return;
                }

                // Bill rows get an explicit height from the standard dimension, swapped for the
                // taller multibill dimension when needed; GetDimension returns pixels, which are
                // truncated to int when applied.
                float height = context.Resources.GetDimension(Resource.Dimension.HeighBolletteRecyclerView);

                bollettaRl.Visibility = ViewStates.Visible;
                periodoTv.Text = model?.title;
                euroTv.Text = model?.prezzo;
                scadenzaTv.Text = model?.subTitle;
                statoTv.Text = model?.stato;
                statoTv.SetTextColor(Tools.GetColor(model?.colorStato));
                // The null-conditional result is cast to bool, so a null model here throws instead
                // of counting as false. The notice text comes from the IncludeMultiBillText config
                // entry with the bill's Plico as its only argument and is rendered as HTML.
                if ((bool)(model?.bolletta.IsMultibill))
                {
                    height = context.Resources.GetDimension(Resource.Dimension.HeightBolletteRecyclerMutliBill);
                    multibillContent.Visibility = ViewStates.Visible;
                    const string key = "IncludeMultiBillText";
                    var list2 = new List<string> {model?.bolletta.Plico};
                    var text = NewLoyalty.Utils.Core.FormatterHelper.GetFormattedStringFromConfig(key,
                        list2);
                    multibill.TextFormatted = Tools.GetSpannedFromHtml(text);
                }
                else
                {
                    multibillContent.Visibility = ViewStates.Gone;
                }
                // Set on every bill bind, so a holder reused from a placeholder with the
                // wrap-content height returns to the fixed bill height.
                relativeLo.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int) height);

                // A bill directly followed by a placeholder hides its separator. Example: with
                // bills at 0 and 1 and a placeholder at 2, row 1 loses its separator. The bounds
                // check skips the look-ahead for the last row.
                if (position + 1 < list.Count &&
                    ((SectionBollette) list[position + 1]).typeBollette == TypeBollette.PLACEHOLDER)
                {
                    separatorView.Visibility = ViewStates.Gone;
                }
            }

            public void ResetVisibility()
            {
                // Hides the five sections that change by type; each bind then shows only the one
                // it needs.
                headerRl.Visibility = ViewStates.Gone;
                placeholderRl.Visibility = ViewStates.Gone;
                archivioRl.Visibility = ViewStates.Gone;
                bollettaRl.Visibility = ViewStates.Gone;
                separatorView.Visibility = ViewStates.Gone;
            }

            public void OnClick(View v)
            {
                // Reports the last bound model for taps on the whole row.
                listener?.OnItemClick(model);
            }

            public void OnMultibillClick()
            {
                listener?.OnMultibillClick(model);
            }
        }
    }
}
