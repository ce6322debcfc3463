/*
 * Bar chart cell: it inflates its layout and, on PopulateView, registers itself with the shared
 * GetInfoFromPresenter, which calls back into SetGrafico with the chart data. SetGrafico recolours
 * the two legend swatches and then either draws the parsed column values or, when there are no
 * columns, shows placeholder texts over an all-zero chart.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.OreFree.MVP.Models;
using System.Collections.Generic;
using Android.Graphics;
using System.Globalization;
using System;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class GraficoFornituraFree : LinearLayout, IGrafico, IGetInfo
    {
        private View separatorView;
        private BarGraficoOreFree BarGraficoFornituraView;
        private ProgressBar ProgressBar;
        private TextView PlaceholderTV;
        private TextView SubPlaceholderTV;
        private RelativeLayout RelativeLayoutGrafico;
        private GetInfoFromPresenter presenter;

        private RelativeLayout alpha;

        private ImageView imgore;
        private ImageView imgFree;

        private Context context;

        public GraficoFornituraFree(Context context)
            : base(context)
        {
            Initialize(context);
        }

        public GraficoFornituraFree(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            LayoutInflater.From(base.Context).Inflate(Resource.Layout.cell_grafico_forniture_free, this, true);
            InitUiRefs();
            this.context = context;
        }

        private void InitUiRefs()
        {
            separatorView = FindViewById<View>(Resource.Id.view);
            this.BarGraficoFornituraView = FindViewById<BarGraficoOreFree>(Resource.Id.BarGraficoFornituraViewFree);
            this.PlaceholderTV = FindViewById<TextView>(Resource.Id.PlaceholderTV);
            this.SubPlaceholderTV = FindViewById<TextView>(Resource.Id.SubPlaceholderTV);
            this.ProgressBar = FindViewById<ProgressBar>(Resource.Id.grafico_loader);
            // The loader starts hidden, and nothing in this class shows it again.
            this.ProgressBar.Visibility = ViewStates.Gone;
            RelativeLayoutGrafico = FindViewById<RelativeLayout>(Resource.Id.grafico_container);
            this.alpha = FindViewById<RelativeLayout>(Resource.Id.alpha);
            this.imgore = FindViewById<ImageView>(Resource.Id.imgColorOre);
            this.imgFree = FindViewById<ImageView>(Resource.Id.imgColorOreFree);
        }

        /// <summary>
        /// The presenter is obtained only once per view, so later calls with another card are
        /// ignored here because the reference is already set.
        /// </summary>
        public void PopulateView(Card card)
        {

            if (presenter == null)
            {
                presenter = GetInfoFromPresenter.Instance(this, card);
                presenter.OnViewReady();
            }
        }

        /// <summary>
        /// Mutate gives each swatch its own drawable state, so recolouring does not change other
        /// views sharing it; both drawables must be GradientDrawable, and Color.ParseColor throws
        /// on an invalid colour string.
        /// </summary>
        public void SetGrafico(List<ColonneGrafico> colonne, bool isModeLoad, string msg, string submsg, 
            string coloreOre, string coloreOreFree, int inizioSlotFree, int fineSlotFree, int indicePartenza)
        {
            
            (this.imgore.Drawable.Mutate() as GradientDrawable).SetColor(Color.ParseColor(coloreOre));
            (this.imgFree.Drawable.Mutate() as GradientDrawable).SetColor(Color.ParseColor(coloreOreFree));

            // With columns, the overlay and placeholders are hidden and the real values are drawn
            // with the given free-slot range.
            if (colonne != null)
            {
                this.alpha.Visibility = ViewStates.Gone;
                this.PlaceholderTV.Visibility = ViewStates.Gone;
                this.SubPlaceholderTV.Visibility = ViewStates.Gone;
                this.RelativeLayoutGrafico.Visibility = ViewStates.Visible;                
                BarGraficoFornituraView.SetDataFree(getConsumption(colonne), isModeLoad, msg, coloreOre, coloreOreFree, inizioSlotFree, fineSlotFree, indicePartenza);
            }
            else
            {
                // Without columns, the overlay and messages are shown over a flat chart whose
                // free-slot range is forced to 0 and 0.
                this.alpha.Visibility = ViewStates.Visible;
                this.PlaceholderTV.Visibility = ViewStates.Visible;
                this.SubPlaceholderTV.Visibility = ViewStates.Visible;
                this.PlaceholderTV.Text = msg;
                this.SubPlaceholderTV.Text = submsg;
                BarGraficoFornituraView.SetDataFree(getConsumptionEmpty(), isModeLoad, msg, coloreOre, coloreOreFree, 0, 0, indicePartenza);
            }

        }

        /// <summary>
        /// Returns one float per column, in order; a comma decimal separator becomes a dot before
        /// invariant parsing, so "1,25" gives 1.25, and a null or non-numeric kwh throws.
        /// </summary>
        public List<float> getConsumption(List<ColonneGrafico> colonne)
        {
            var resultList = new List<float>();

            for (int i = 0; i < colonne.Count; i++)
            {
                var consume = float.Parse(colonne[i].kwh.Replace(",", "."), NumberFormatInfo.InvariantInfo);
                resultList.Add(consume);
            }

            return resultList;
        }

        /// <summary>
        /// Twenty-four zero values, the bar count used for the placeholder chart.
        /// </summary>
        public List<float> getConsumptionEmpty()
        {
            var resultList = new List<float>();

            for (int i = 0; i < 24; i++)
            {
                resultList.Add(0);
            }

            return resultList;
        }
    }

}
