/*
 * Shows the e-box card of a supply detail screen: the balance split into integer and decimal
 * parts, a status line, a subtitle and a description. PopulateView either shows a spinner while
 * the balance or dates are missing, or fills the card. Taps on the info icon and on the card are
 * forwarded as EBOX to the ConsumiEffettuatiView.ISectionListener given to SetListener.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class EBoxView : LinearLayout
    {
        TextView title, eboxStatusTv, showMovementsTv, amountIntegerPart, amountDecimalPart, descriptionTv, valutaLabel;
        Context context;
        View sectionContainer, infoImage, amountContainer, dateContainer, arrow;
        ProgressBar progressBar;
        ConsumiEffettuatiView.ISectionListener infoListener;
        /// <summary>
        /// Set once the card click handler has been added, so later PopulateView calls do not add
        /// it again.
        /// </summary>
        bool isSectionClickSet;

        public EBoxView(Context context) : base(context)
        {
            Initialize(context);
        }

        public EBoxView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.dettaglio_fornitura_ebox_view, this, true);
            title = FindViewById<TextView>(Resource.Id.title);
            eboxStatusTv = FindViewById<TextView>(Resource.Id.eboxStatus);
            showMovementsTv = FindViewById<TextView>(Resource.Id.showMovementsTv);
            amountIntegerPart = FindViewById<TextView>(Resource.Id.amountIntegerPart);
            amountDecimalPart = FindViewById<TextView>(Resource.Id.amountDecimalPart);
            valutaLabel = FindViewById<TextView>(Resource.Id.valutaLabel);
            descriptionTv = FindViewById<TextView>(Resource.Id.description_tv);
            sectionContainer = FindViewById(Resource.Id.cardView);
            amountContainer = FindViewById(Resource.Id.amount_container);
            dateContainer = FindViewById(Resource.Id.date_container);
            arrow = FindViewById(Resource.Id.arrow);
            progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
        }

        /// <summary>
        /// Unlike the other section views, a null or empty title leaves the previous title text in
        /// place. The description is set before the placeholder check, so it shows even while
        /// loading.
        /// </summary>
        public void PopulateView(string titleS, SectionEbox sectionEbox)
        {
            if (!string.IsNullOrEmpty(titleS))
            {
                title.Text = titleS ?? "";
            }
            descriptionTv.Text = sectionEbox?.description;
            // The info icon is looked up on the first PopulateView call rather than in Initialize,
            // and its click is wired then. The null field doubles as the run-once guard.
            if (infoImage == null)
            {
                infoImage = FindViewById(Resource.Id.info_image);
                infoImage.Click += (c, d) =>
                {
                    infoListener?.OnInfoClicked(TipoSezioneFornitura.EBOX);
                };
            }

            // A null section, a null saldo, or an empty dataInizio or dataAggiornamento shows the
            // spinner. The dates and arrow are hidden but keep their space, and the amount fields
            // keep any earlier values.
            if (sectionEbox?.saldo == null || string.IsNullOrEmpty(sectionEbox?.dataInizio) || string.IsNullOrEmpty(sectionEbox?.dataAggiornamento))
            {
                this.dateContainer.Visibility = ViewStates.Invisible;
                this.arrow.Visibility = ViewStates.Invisible;
                this.progressBar.Visibility = ViewStates.Visible;
                return;
            }
            if (!isSectionClickSet)
            {
                sectionContainer.Click += (c, d) =>
                {
                    infoListener?.OnSectionClicked(TipoSezioneFornitura.EBOX);
                };
                isSectionClickSet = true;
            }
            this.dateContainer.Visibility = ViewStates.Visible;
            this.arrow.Visibility = ViewStates.Visible;
            this.progressBar.Visibility = ViewStates.Gone;
            // saldo is known to be non-null here because of the check above.
            amountIntegerPart.Text = sectionEbox.saldo.integerPart;
            amountDecimalPart.Text = sectionEbox.saldo.decimalPart;
            eboxStatusTv.Text = sectionEbox?.saldoDinamico;
            showMovementsTv.Text = sectionEbox?.saldoSubtitle;
        }

        public void SetListener(ConsumiEffettuatiView.ISectionListener infoListener)
        {
            this.infoListener = infoListener;
        }
    }
}
