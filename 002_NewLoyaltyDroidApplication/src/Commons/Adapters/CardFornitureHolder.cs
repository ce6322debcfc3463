/*
 * Binds one supply card into a RecyclerView row whose layout comes in three variants, chosen by
 * the isRvc and isSubscription flags given at construction. The constructor looks up only the
 * views of the chosen variant, and BindCard branches on the same flags so each path uses views
 * that were looked up. BindCard stores the card, applies the shared colours and texts, then shows
 * either the closed-supply footer, the subscription plan and consumption block, or the bill graph
 * and activation footer, depending on the card's supply state. OnClick hands the stored card to
 * the listener, so a click before any bind passes null.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Interop;
using NewLoyalty.Droid.Application.Commons.Adapters.CardFornitureHolders;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Forniture.Model;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Forniture.Service;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;
using static NewLoyalty.Droid.Application.Commons.Adapters.CardFornitureHolder;

namespace NewLoyalty.Droid.Application.Commons.Adapters
{
    public class CardFornitureHolder : CardFornitureGenericHolder, View.IOnClickListener
    {
        /// <summary>
        /// One service instance per holder, used only to look up the text colour of the current
        /// consumption label from the card's consumption type.
        /// </summary>
        ConsumiSubscriptionService csService = new ConsumiSubscriptionService();
        CardView cardView;
        View separator;

        TextView tipologiaTv, statoTv, indirizzoTv;
        RelativeLayout altreFornitureRl;
        BarGraficoFornituraView graphIv;
        ProgressBar ProgressBar;
        TextView testoTv, ore_free_tv;

        LinearLayout fornituraInAttivazioneLl;
        TextView inAttivazioneLeftTv, inAttivazioneRightTv;

        /// <summary>
        /// These two flags are fixed at construction; isRvc wins over isSubscription, and together
        /// they select both the views looked up and the binding path.
        /// </summary>
        bool isSubscription;
        bool isRvc;

        LinearLayout pianoAttivoBackground;
        TextView pianoAttivoLabel;
        TextView ultimoAggiornamentoLabel;

        LinearLayout inAggiornamentoContainer;

        LinearLayout fornituraCessataContainer;

        RelativeLayout dettaglioFornituraContainer;

        TextView consumiAttualiInAggiornamentoLabel;

        LinearLayout consumiContainer;
        TextView consumoAttualeLabel;
        TextView consumoTotaleLabel;
        TextView labelPianoAttivo;

        TextView fornituraCessataLabelDescr;

        ImageView notificationDot;

        CardFornitureListAdapter.ICardFornitureListListener listener;
        Context context;

        /// <summary>
        /// Registers the holder itself as the row's click listener, then fills only the view fields
        /// of the selected layout; fields of the other variants stay null.
        /// </summary>
        public CardFornitureHolder(View itemView, bool isSubscription, bool isRvc, CardFornitureListAdapter.ICardFornitureListListener listener) : base(itemView)
        {
            context = itemView.Context;
            this.listener = listener;
            this.isSubscription = isSubscription;
            this.isRvc = isRvc;
            itemView.SetOnClickListener(this);


            //dettaglio fornitura
            cardView = itemView.FindViewById<CardView>(Resource.Id.card);

            separator = itemView.FindViewById<View>(Resource.Id.separator);

            //se è fornitura cessata
            if (isRvc)
            {
                tipologiaTv = itemView.FindViewById<TextView>(Resource.Id.testoTv);
                statoTv = itemView.FindViewById<TextView>(Resource.Id.statoTv);
                indirizzoTv = itemView.FindViewById<TextView>(Resource.Id.testo2Tv);
                consumiAttualiInAggiornamentoLabel = itemView.FindViewById<TextView>(Resource.Id.testoInAggiornamentoTv);
                dettaglioFornituraContainer = itemView.FindViewById<RelativeLayout>(Resource.Id.graphContainerRl);

                fornituraCessataContainer = itemView.FindViewById<LinearLayout>(Resource.Id.fornituraCessataContainerLL);
                fornituraCessataLabelDescr = itemView.FindViewById<TextView>(Resource.Id.fornituraCessataLabelDescr);


            }
            else
            {
                // Subscription variant: adds the push dot, plan badge, last-update label and the
                // consumption and in-update containers.
                if (isSubscription)
                {
                    tipologiaTv = itemView.FindViewById<TextView>(Resource.Id.testoTv);
                    statoTv = itemView.FindViewById<TextView>(Resource.Id.statoTv);
                    indirizzoTv = itemView.FindViewById<TextView>(Resource.Id.testo2Tv);
                    notificationDot = itemView.FindViewById<ImageView>(Resource.Id.imageViewPush);
                    pianoAttivoBackground = itemView.FindViewById<LinearLayout>(Resource.Id.pianoAttivoBackground);
                    pianoAttivoLabel = itemView.FindViewById<TextView>(Resource.Id.pianoAttivoLabel);
                    ultimoAggiornamentoLabel = itemView.FindViewById<TextView>(Resource.Id.ultimoAggiornamentoTv);

                    consumiContainer = itemView.FindViewById<LinearLayout>(Resource.Id.consumiContainerLL);
                    consumoAttualeLabel = itemView.FindViewById<TextView>(Resource.Id.consumoAttualeLabel);
                    consumoTotaleLabel = itemView.FindViewById<TextView>(Resource.Id.consumoTotaleLabel);
                    labelPianoAttivo = itemView.FindViewById<TextView>(Resource.Id.labelPianoAttivo);

                    inAggiornamentoContainer = itemView.FindViewById<LinearLayout>(Resource.Id.inAggiornamentoContainerLL);
                    consumiAttualiInAggiornamentoLabel = itemView.FindViewById<TextView>(Resource.Id.testoInAggiornamentoTv);
                    dettaglioFornituraContainer = itemView.FindViewById<RelativeLayout>(Resource.Id.graphContainerRl);

                    fornituraCessataContainer = itemView.FindViewById<LinearLayout>(Resource.Id.fornituraCessataContainerLL);
                    fornituraCessataLabelDescr = itemView.FindViewById<TextView>(Resource.Id.fornituraCessataLabelDescr);


                }
                else
                {
                    // Plain variant: the bill graph, its progress bar, the activation footer and
                    // the time-band label; only this branch assigns the views that ResetVisibility
                    // uses.
                    tipologiaTv = itemView.FindViewById<TextView>(Resource.Id.testoTv);
                    statoTv = itemView.FindViewById<TextView>(Resource.Id.statoTv);
                    indirizzoTv = itemView.FindViewById<TextView>(Resource.Id.testo2Tv);
                    altreFornitureRl = itemView.FindViewById<RelativeLayout>(Resource.Id.altreFornitureRl);
                    fornituraInAttivazioneLl = itemView.FindViewById<LinearLayout>(Resource.Id.fornituraInAttivazioneLl);
                    inAttivazioneLeftTv = itemView.FindViewById<TextView>(Resource.Id.inAttivazioneLeftTv);
                    inAttivazioneRightTv = itemView.FindViewById<TextView>(Resource.Id.inAttivazioneRightTv);
                    graphIv = itemView.FindViewById<BarGraficoFornituraView>(Resource.Id.graphIv);
                    ProgressBar = itemView.FindViewById<ProgressBar>(Resource.Id.progressBar);
                    testoTv = itemView.FindViewById<TextView>(Resource.Id.testoInAttivazioneTv);
                    ore_free_tv = itemView.FindViewById<TextView>(Resource.Id.oreFreeTv);
                }
            }
        }


        /// <summary>
        /// Set by BindCard before any view is touched, so OnClick reports the card even if binding
        /// throws halfway.
        /// </summary>
        Card card;
        /// <summary>
        /// Applies colours from the card's configuration to the shared header views, then follows
        /// the branch matching the constructor flags. The whole body is wrapped in a try, so any
        /// exception stops binding at that point and leaves the row partly updated.
        /// </summary>
        public override void BindCard(Card card, bool isSpecialCard = false)
        {
            try
            {
                this.card = card;
                ColorCard colorCard = this.card?.GetConfigurationCard;

                cardView.SetCardBackgroundColor(Tools.GetColor(colorCard?.backgroundColor));

                statoTv.Text = card?.GetDescStatoFornitura();
                statoTv.SetTextColor(Tools.GetColor(colorCard?.titleRightColor));

                indirizzoTv.Text = card?.GetIndirizzo;
                indirizzoTv.SetTextColor(Tools.GetColor(colorCard?.subTitleLeftColor));

                tipologiaTv.Text = card?.GetAlias;
                tipologiaTv.SetTextColor(Tools.GetColor(colorCard?.titleLeftColor));

                separator.SetBackgroundColor(Tools.GetColor(colorCard?.lineColor));


                // Closed-supply rows always hide the separator and graph container and show only
                // the descriptive footer.
                if (isRvc)
                {
                    separator.Visibility = ViewStates.Gone;
                    fornituraCessataContainer.Visibility = ViewStates.Visible;
                    dettaglioFornituraContainer.Visibility = ViewStates.Gone;

                    // Replaces the placeholder in the configured description with the contract
                    // start date; with string.Replace a null date removes the placeholder.
                    var text = NewLoyalty.Managers.SessionManager.Instance.AppConfig.app.rvcCardDescription.Replace("<b>%1</b>", card?.dataInizioFormaContrattuale);

                    SpannableString ss1 = new SpannableString(text);
                    // Fixed offsets: characters 0 to 111 are normal and 113 to the end bold. If
                    // the text is shorter than 113 characters SetSpan throws, which the catch
                    // below logs.
                    ss1.SetSpan(new StyleSpan(TypefaceStyle.Normal), 0, 112, SpanTypes.ExclusiveExclusive);
                    ss1.SetSpan(new StyleSpan(TypefaceStyle.Bold), 113, text.Length, SpanTypes.ExclusiveExclusive);
                    fornituraCessataLabelDescr.TextFormatted = ss1;

                    fornituraCessataLabelDescr.SetTextColor(Tools.GetColor("#e91e63"));
                }
                else
                {
                    // The subscription layout is bound only for a non-null card.
                    if (isSubscription && !(card is null))
                    {

                        // Cleared first so a recycled holder does not keep the previous card's
                        // date if the method returns early below.
                        ultimoAggiornamentoLabel.Text = string.Empty;

                        if (!(card.subscriptionInfo is null))
                        {
                            notificationDot.Visibility =
                                card.visibilityDotPush ? ViewStates.Visible : ViewStates.Gone;

                            // The plan badge and its caption share the same IsPlanVisible check,
                            // so they appear and disappear together.
                            pianoAttivoLabel.Visibility =
                                card.IsPlanVisible() ? ViewStates.Visible : ViewStates.Gone;

                            labelPianoAttivo.Visibility =
    card.IsPlanVisible() ? ViewStates.Visible : ViewStates.Gone;

                            pianoAttivoLabel.Text = card.subscriptionInfo.label;
                            pianoAttivoLabel.SetTextColor(Tools.GetColor(card.subscriptionInfo.coloreLabel));

                            consumoAttualeLabel.Text = card.GetIntegerConsumptionPart();

                            var subs = csService.GetConsumiSubscription(card.GetConsumiSubscriptionType);
                            consumoAttualeLabel.SetTextColor(Tools.GetColor(subs.labelConsumoTextColor));

                            if (!(card.subscriptionInfo is null))
                            {
                                consumoTotaleLabel.Text = card.subscriptionInfo.maxConsumo;
                            }

                            // Mutate gives this view its own drawable state, so recolouring the
                            // plan badge does not change other views inflated from the same
                            // drawable resource.
                            var background = pianoAttivoBackground.Background?.Mutate();

                            // Without a background drawable the method returns here, so the status
                            // switch and update-state handling below are not applied for this
                            // bind.
                            if (background is null)
                                return;

                            // Shape, gradient and plain colour drawables are recoloured; a
                            // background of any other type keeps its colour.
                            if (background is ShapeDrawable)
                            {
                                ((ShapeDrawable)background).Paint.Color = Tools.GetColor(card.subscriptionInfo.coloreSfondo);
                            }
                            else if (background is GradientDrawable)
                            {
                                ((GradientDrawable)background).SetColor(Tools.GetColor(card.subscriptionInfo.coloreSfondo));
                            }
                            else if (background is ColorDrawable)
                            {
                                ((ColorDrawable)background).Color = Tools.GetColor(card.subscriptionInfo.coloreSfondo);
                            }
                        }

                        // Active cards show the consumption details; closed, cancelled and
                        // in-deliberation cards show the footer with the card's description
                        // instead. Any other status leaves both containers as they were, which on
                        // a recycled holder means the previous card's state.
                        switch (card.GetStatoFornitura)
                        {
                            case StatoFornituraTipo.ATTIVA:
                                fornituraCessataContainer.Visibility = ViewStates.Gone;
                                dettaglioFornituraContainer.Visibility = ViewStates.Visible;
                                break;

                            case StatoFornituraTipo.CESSATA:
                            case StatoFornituraTipo.ANNULLATA:
                            case StatoFornituraTipo.IN_DELIBERA:
                                fornituraCessataContainer.Visibility = ViewStates.Visible;
                                dettaglioFornituraContainer.Visibility = ViewStates.Gone;

                                fornituraCessataLabelDescr.Text = card.descrizione;

                                fornituraCessataLabelDescr.SetTextColor(Tools.GetColor(card.GetConfigurationCard.textFooterColor));
                                break;

                        }

                        //se è in aggiornamento
                        if ((!(card is null) && card.GetInUpdate()) || card.GetInError())
                        {
                            consumiContainer.Visibility = ViewStates.Gone;

                            inAggiornamentoContainer.Visibility = ViewStates.Visible;
                            ultimoAggiornamentoLabel.Visibility = ViewStates.Visible;
                            // The prefix before the placeholder is 36 characters, so the month
                            // starts at index 36. With a month of "marzo" the text is 41 long, and
                            // the bold span from 35 to 41 covers the space plus "marzo".
                            var text = "stiamo elaborando i tuoi consumi di <b>%1</b>".Replace("<b>%1</b>", FormatterHelper.GetMeseCorrenteFromServerData());

                            SpannableString ss1=new SpannableString(text);
                            ss1.SetSpan(new StyleSpan(TypefaceStyle.Normal), 0, 34, SpanTypes.ExclusiveExclusive);
                            ss1.SetSpan(new StyleSpan(TypefaceStyle.Bold), 35, text.Length, SpanTypes.ExclusiveExclusive);

                            var microtext = "Torna più tardi";
                            if (card.GetInError())
                            {
                                ultimoAggiornamentoLabel.Text = "Al momento non disponibili";
                                consumiAttualiInAggiornamentoLabel.Text = microtext;
                            }
                            else
                            {
                                ultimoAggiornamentoLabel.Text = "in aggiornamento";
                                consumiAttualiInAggiornamentoLabel.TextFormatted = ss1;
                            }


                        }
                        else
                        {
                            // Normal state: shows the consumption date and swaps the in-update
                            // block back out.
                            ultimoAggiornamentoLabel.Text = "Aggiornati al " + card.subscriptionInfo.dataConsumo;
                            consumiContainer.Visibility = ViewStates.Visible;
                            inAggiornamentoContainer.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        // Starts from default visibility (progress bar shown, graph and footers
                        // hidden), so each status below only turns on what it needs.
                        ResetVisibility();

                        if (card != null)
                        {
                            inAttivazioneLeftTv.Text = card.GetLabelFooterLeft;
                            inAttivazioneLeftTv.SetTextColor(Tools.GetColor(card.GetConfigurationCard?.textLeftFooterColor));


                            inAttivazioneRightTv.Text = card.GetLabelFooterRight;
                            inAttivazioneRightTv.SetTextColor(Tools.GetColor(card.GetConfigurationCard?.textRightFooterColor));

                            testoTv.Text = card.GetDescription;
                            // The null-conditional here only guards card, which is already
                            // non-null here; the configuration itself is dereferenced directly.
                            testoTv.SetTextColor(Tools.GetColor(card?.GetConfigurationCard.textFooterColor));

                            // The time-band label is always filled and coloured but only shown
                            // when isOreFree is set.
                            ore_free_tv.Text = card.FasciaOdierna();
                            ore_free_tv.Visibility = card.isOreFree ? ViewStates.Visible : ViewStates.Gone;
                            ore_free_tv.SetTextColor(Tools.GetColor(card.ColorFascia()));

                            switch (card.GetStatoFornitura)
                            {
                                // Active cards show the graph area. The progress bar stays visible
                                // from ResetVisibility until a bill list is present.
                                case StatoFornituraTipo.ATTIVA:
                                    altreFornitureRl.Visibility = ViewStates.Visible;
                                    separator.Visibility = ViewStates.Invisible;
                                    graphIv.Visibility = ViewStates.Visible;

                                    if (card.listaBolletta != null)
                                    {
                                        ProgressBar.Visibility = ViewStates.Gone;
                                        graphIv.Visibility = Android.Views.ViewStates.Visible;

                                        // The gas flag compares commodity case-insensitively by
                                        // uppercasing both sides, so "gas" becomes "GAS" and
                                        // matches.
                                        graphIv.SetData(card.listaBolletta, true, card.commodity.ToUpper().Equals("Gas".ToUpper()), card.isGraphDefault);
                                    }
                                    break;

                                // In-activation cards show only the activation footer, with no
                                // graph or spinner.
                                case StatoFornituraTipo.IN_ATTIVAZIONE:
                                    fornituraInAttivazioneLl.Visibility = ViewStates.Visible;
                                    graphIv.Visibility = ViewStates.Gone;
                                    ProgressBar.Visibility = ViewStates.Gone;

                                    break;

                                // In-deliberation, closed and cancelled cards get the same
                                // treatment: other-supplies row and separator shown, graph and
                                // spinner hidden.
                                case StatoFornituraTipo.IN_DELIBERA:
                                    altreFornitureRl.Visibility = ViewStates.Visible;
                                    separator.Visibility = ViewStates.Visible;
                                    graphIv.Visibility = ViewStates.Gone;
                                    ProgressBar.Visibility = ViewStates.Gone;
                                    break;
                                case StatoFornituraTipo.CESSATA:
                                    altreFornitureRl.Visibility = ViewStates.Visible;
                                    separator.Visibility = ViewStates.Visible;
                                    graphIv.Visibility = ViewStates.Gone;
                                    ProgressBar.Visibility = ViewStates.Gone;
                                    break;
                                case StatoFornituraTipo.ANNULLATA:
                                    altreFornitureRl.Visibility = ViewStates.Visible;
                                    separator.Visibility = ViewStates.Visible;
                                    graphIv.Visibility = ViewStates.Gone;
                                    ProgressBar.Visibility = ViewStates.Gone;
                                    break;

                            }

                            // Runs after the switch so that small fibre cards hide the graph,
                            // activation footer and other-supplies row whatever their status set.
                            if (card.IsFibra && card.IsSmallCardFibra)
                            {
                                graphIv.Visibility = ViewStates.Gone;
                                fornituraInAttivazioneLl.Visibility = ViewStates.Gone;
                                altreFornitureRl.Visibility = ViewStates.Gone;
                            }
                        }
                    }
                }
            }
            catch(System.Exception ex)
            {
                // Only the stack trace is logged; the exception is not rethrown, so the list keeps
                // rendering.
                Logger.Log(ex.StackTrace);
            }
        }


        /// <summary>
        /// Touches only the plain-variant views, and BindCard calls it only on that path, where
        /// these fields are assigned.
        /// </summary>
        public override void ResetVisibility()
        {           
            altreFornitureRl.Visibility = ViewStates.Gone;
            fornituraInAttivazioneLl.Visibility = ViewStates.Gone;
            separator.Visibility = ViewStates.Invisible;
            ProgressBar.Visibility = ViewStates.Visible;
            graphIv.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// Forwards the most recently bound card; with no listener the click does nothing.
        /// </summary>
        public void OnClick(View v)
        {
            listener?.OnItemClick(card);
        }
    }
}
