/*
 * Shows the consumption card of a supply detail screen as a LinearLayout built from an inflated
 * layout. Initialize looks up the child views once. PopulateView can be called repeatedly to
 * switch between a loading spinner and the filled card. On the first filled call it wires the card
 * and info-icon clicks to the ISectionListener stored by SetListener, reporting GRAFICO_CIRCOLARE.
 * The circular chart is drawn by FornituraCircularProgressBar from the same section data and
 * flags.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class ConsumiEffettuatiView : LinearLayout
    {
        TextView lastUpdateDate, updateDataLabel, title;
        Context context;
        FornituraCircularProgressBar fornituraCircularProgressBar;
        View sectionContainer, infoImage;
        ProgressBar progressBar;
        ISectionListener infoListener;
        /// <summary>
        /// Guards the click wiring in PopulateView so the handlers are added once. It turns false
        /// only after the first call that gets past the placeholder check.
        /// </summary>
        bool isFirstTime = true;

        /// <summary>
        /// Callbacks for the card and its info icon, each told which section type was tapped. The
        /// other section views reuse this interface.
        /// </summary>
        public interface ISectionListener
        {
            void OnInfoClicked(TipoSezioneFornitura tipoSezioneFornitura);
            void OnSectionClicked(TipoSezioneFornitura sectionClicked);
        }

        public ConsumiEffettuatiView(Context context) : base(context)
        {
            Initialize(context);
        }

        public ConsumiEffettuatiView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        /// <summary>
        /// Both constructors route here. The layout is inflated into this view itself with
        /// attachToRoot true, so FindViewById on this finds its children.
        /// </summary>
        void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.dettaglio_fornitura_consumi_rimanenti_view, this, true);
            title = FindViewById<TextView>(Resource.Id.title);
            sectionContainer = FindViewById(Resource.Id.cardView);
            lastUpdateDate = FindViewById<TextView>(Resource.Id.date);
            updateDataLabel = FindViewById<TextView>(Resource.Id.last_update_data_lable);
            sectionContainer = FindViewById(Resource.Id.cardView);
            infoImage = FindViewById(Resource.Id.info_image);
            progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
            fornituraCircularProgressBar = FindViewById<FornituraCircularProgressBar>(Resource.Id.fornituraCircularProgressBar);
        }

        /// <summary>
        /// A null or empty title becomes an empty string. Whenever the section object is not null,
        /// its inError and inUpdate values override the two flag parameters.
        /// </summary>
        public void PopulateView(string titleS, bool graphInUpdate, bool graphInError, SectionGraficoCircolare sectionGraficoCircolare)
        {
            if (!string.IsNullOrEmpty(titleS))
            {
                title.Text = titleS ?? "";
            }
            else
            {
                title.Text = "";
            }
            graphInError = sectionGraficoCircolare?.inError ?? graphInError;
            graphInUpdate = sectionGraficoCircolare?.inUpdate ?? graphInUpdate;
            // Placeholder case: no section at all, or a section whose four strings are all empty
            // while it is neither in error nor updating. For example, all strings empty with
            // inError false shows the spinner, while the same with inError true shows the card.
            // Returning here leaves the click handlers unattached.
            if (sectionGraficoCircolare == null
                || (String.IsNullOrEmpty(sectionGraficoCircolare.consumoAttuale)
                && String.IsNullOrEmpty(sectionGraficoCircolare.consumoTotale)
                && String.IsNullOrEmpty(sectionGraficoCircolare.coloreSoglia)
                && String.IsNullOrEmpty(sectionGraficoCircolare.dataAggiornamento)
                && !graphInError
                && !graphInUpdate)
            )
            {
                this.sectionContainer.Visibility = ViewStates.Invisible;
                this.progressBar.Visibility = ViewStates.Visible;
                return;
            }

            //attiva on click sezione successivo
            if (isFirstTime)
            {
                // The listener is read when the click happens, so SetListener may be called before
                // or after this point.
                sectionContainer.Click += (c, d) =>
                {
                    infoListener?.OnSectionClicked(TipoSezioneFornitura.GRAFICO_CIRCOLARE);
                };
                infoImage.Click += (c, d) =>
                {
                   infoListener?.OnInfoClicked(TipoSezioneFornitura.GRAFICO_CIRCOLARE);
                };
                isFirstTime = false;
            }
            this.sectionContainer.Visibility = ViewStates.Visible;
            this.progressBar.Visibility = ViewStates.Gone;
            // During an update or an error the date row is hidden. In the else branch
            // sectionGraficoCircolare is non-null, because a null section already returned above.
            if (graphInUpdate || graphInError)
            {
                lastUpdateDate.Visibility = ViewStates.Gone;
                updateDataLabel.Visibility = ViewStates.Gone;
            }
            else
            {
                lastUpdateDate.Visibility = ViewStates.Visible;
                updateDataLabel.Visibility = ViewStates.Visible;
                updateDataLabel.Text = "Aggiornati al ";
                lastUpdateDate.Text = sectionGraficoCircolare.dataAggiornamento;
            }
            fornituraCircularProgressBar.SetProgressBar(sectionGraficoCircolare, graphInUpdate, graphInError);

        }

        public void SetListener(ISectionListener infoListener)
        {
            this.infoListener = infoListener;
        }
    }
}
