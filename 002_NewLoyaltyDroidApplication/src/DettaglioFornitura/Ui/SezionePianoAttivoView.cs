/*
 * Shows the active-plan card of a supply detail screen: plan name, amount, an optional HTML info
 * message, and a background tinted with the plan's colour. PopulateView first applies the
 * hidden-plan layout. It then either shows a spinner while the name or amount is missing, or fills
 * the card. A card tap is forwarded as PIANO_ATTIVO to the listener given to SetListener.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class SezionePianoAttivoView : LinearLayout
    {
        TextView title;
        TextView importoLabel;
        TextView pianoAttivoLabel;
        TextView labelPianoNonDisponibile;
        TextView labelFuturePlan;
        View importoContainer;
        LinearLayout pianoAttivoContainer;
        Context context;
        View sectionContainer;
        View rightContainer;
        ProgressBar progressBar;
        ConsumiEffettuatiView.ISectionListener sectionListener;
        /// <summary>
        /// Guards the card click wiring so the handler is added once, on the first call that passes
        /// the placeholder check.
        /// </summary>
        bool isFirstTime = true;

        public SezionePianoAttivoView(Context context) : base(context)
        {
            Initialize(context);
        }

        public SezionePianoAttivoView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.dettaglio_fornitura_sezione_piano_attivo_view, this, true);
            title = FindViewById<TextView>(Resource.Id.title);
            sectionContainer = FindViewById(Resource.Id.cardView);
            importoContainer = FindViewById(Resource.Id.importo_container);
            rightContainer = FindViewById(Resource.Id.right_container);

            importoLabel = FindViewById<TextView>(Resource.Id.importo_label);
            pianoAttivoLabel = FindViewById<TextView>(Resource.Id.piano_attivo_label);
            labelFuturePlan = FindViewById<TextView>(Resource.Id.label_future_plan);
            labelPianoNonDisponibile = FindViewById<TextView>(Resource.Id.label_piano_non_disponible);
            pianoAttivoContainer = FindViewById<LinearLayout>(Resource.Id.piano_attivo_container);
            progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
        }

        /// <summary>
        /// sectionPianoAttivo is dereferenced without a null check, so callers must pass an
        /// instance.
        /// </summary>
        public void PopulateView(string titleS, SectionPianoAttivo sectionPianoAttivo)
        {
            if (!string.IsNullOrEmpty(titleS))
            {
                title.Text = titleS ?? "";
            }
            else
            {
                title.Text = "";
            }
            // When isPlanHidden is true, the 'not available' label showing nomePiano becomes
            // visible and the plan, amount and right containers are removed. The future-plan label
            // is reset to Gone on each call and is shown again below only when there is an info
            // message.
            labelPianoNonDisponibile.Visibility = sectionPianoAttivo.isPlanHidden ? ViewStates.Visible : ViewStates.Gone;
            labelPianoNonDisponibile.Text = sectionPianoAttivo.nomePiano;
            pianoAttivoContainer.Visibility = sectionPianoAttivo.isPlanHidden ? ViewStates.Gone : ViewStates.Visible;
            rightContainer.Visibility = sectionPianoAttivo.isPlanHidden ? ViewStates.Gone : ViewStates.Visible;
            importoContainer.Visibility = sectionPianoAttivo.isPlanHidden ? ViewStates.Gone : ViewStates.Visible;
            labelFuturePlan.Visibility = ViewStates.Gone;

            // The visibility changes above are applied before this return, so they stay in effect
            // while the spinner is shown.
            if (string.IsNullOrEmpty(sectionPianoAttivo.nomePiano) || string.IsNullOrEmpty(sectionPianoAttivo.importo))
            {
                this.sectionContainer.Visibility = ViewStates.Invisible;
                this.progressBar.Visibility = ViewStates.Visible;
                return;
            }

            //attiva on click sezione successivo
            if (isFirstTime)
            {
                sectionContainer.Click += (c, d) =>
                {
                    sectionListener?.OnSectionClicked(TipoSezioneFornitura.PIANO_ATTIVO);
                };
                isFirstTime = false;
            }
            this.sectionContainer.Visibility = ViewStates.Visible;
            this.progressBar.Visibility = ViewStates.Gone;
            importoLabel.Text = sectionPianoAttivo.importo;
            pianoAttivoLabel.Text = sectionPianoAttivo.nomePiano;
            // InfoMessage is rendered as HTML through Tools.GetSpannedFromHtml.
            if (!string.IsNullOrEmpty(sectionPianoAttivo.InfoMessage))
            {
                labelFuturePlan.Visibility = ViewStates.Visible;
                labelFuturePlan.TextFormatted = Tools.GetSpannedFromHtml(sectionPianoAttivo.InfoMessage);
            }
            // The container's background is recoloured in place. If there is no background,
            // nothing is tinted.
            var drawable = pianoAttivoContainer.Background;
            if (drawable == null)
            {
                return;
            }


            // Each supported drawable kind is tinted through its own API. A background of any
            // other type keeps its colour.
            if (drawable is ShapeDrawable)
            {
                var colored = (ShapeDrawable)drawable;
                colored.Paint.Color = Tools.GetColor(sectionPianoAttivo.colorePiano);
            }
            else if (drawable is GradientDrawable)
            {
                var gradientDrawable = (GradientDrawable)drawable;
                gradientDrawable.SetColor((int)Tools.GetColor(sectionPianoAttivo.colorePiano));
            }
            else if (drawable is ColorDrawable)
            {
                var colorDrawable = (ColorDrawable)drawable;
                colorDrawable.Color = Tools.GetColor(sectionPianoAttivo.colorePiano);
            }

        }

        public void SetListener(ConsumiEffettuatiView.ISectionListener sectionListener)
        {
            this.sectionListener = sectionListener;
        }

    }
}
