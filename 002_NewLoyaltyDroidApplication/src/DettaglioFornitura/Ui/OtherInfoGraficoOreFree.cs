/*
 * Info panel with three label/value rows, filled by SetConsumoStimato, SetOreFree and
 * SetSpesaCompEnergia, plus two info buttons. PopulateView binds a GetInfoFromPresenter to this
 * view and the card and calls OnViewReady. The two info taps are then forwarded to that presenter.
 * Each setter fills one row and paints its value with the loading background while isModeLoad is
 * true, and white otherwise.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Helper;
using NewLoyalty.OreFree.MVP;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class OtherInfoGraficoOreFree : LinearLayout, View.IOnClickListener,IOtherInfo
    {
        private TextView consumoLabel;
        private TextView consumoValue;
        private TextView oreLabel;
        private TextView oreValue;
        private TextView spesaLabel;
        private TextView spesaValue;
        private TextView spesaIva;
        private ImageButton infoConsumo;
        private ImageButton infoSpesa;
            
        public BaseActivity Activity { get; private set; }

        public OtherInfoGraficoOreFree(Context context) : base(context)
        {
            Initialize(context);
        }

        public OtherInfoGraficoOreFree(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // Inflation attaches the layout to this view, so the lookups in InitUiRefs resolve
            // against it and must follow this line.
            LayoutInflater.From(Context).Inflate(Resource.Layout.other_info_grafico_ore_free, this, true);
            InitUiRefs();
            ConfigUiRefs();
        }

        private void InitUiRefs()
        {
            consumoLabel = FindViewById<TextView>(Resource.Id.consumo_scelto_t);
            consumoValue = FindViewById<TextView>(Resource.Id.consumo_scelto_r);
            oreLabel = FindViewById<TextView>(Resource.Id.ore_residue_t);
            oreValue = FindViewById<TextView>(Resource.Id.ore_residue_r);
            spesaLabel = FindViewById<TextView>(Resource.Id.spesa_comp_energia_t);
            spesaValue = FindViewById<TextView>(Resource.Id.spesa_comp_energia_r);
            spesaIva = FindViewById<TextView>(Resource.Id.spesa_comp_energia_iva);
            infoConsumo = FindViewById<ImageButton>(Resource.Id.info_consumo);
            infoSpesa = FindViewById<ImageButton>(Resource.Id.info_spesa);
        }

        private void ConfigUiRefs()
        {
            infoSpesa.SetOnClickListener(this);
            infoConsumo.SetOnClickListener(this);
        }

        /// <summary>
        /// Assigned only in PopulateView. OnClick uses it, so PopulateView must run before either
        /// info button is tapped.
        /// </summary>
        private GetInfoFromPresenter presenter;

        public void PopulateView(Card card)
        {
            presenter = GetInfoFromPresenter.Instance(this, card);
            presenter.OnViewReady();
        }

        /// <summary>
        /// Only the two info buttons have this listener; any other id falls through with no action.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.info_consumo:
                    presenter.TapInfo(TypeInfo.INFO_CONSUMO);
                    break;

                case Resource.Id.info_spesa:
                    presenter.TapInfo(TypeInfo.INFO_COMPONENTE_ENERGIA);
                    break;
            }
        }

        public void SetConsumoStimato(string title, string value, bool isModeLoad)
        {
            consumoLabel.Text = title;
            consumoValue.Text = value;
            // isModeLoad only swaps the value background between LOAD_BG_LBL_ORE_FREE and white;
            // the text is set the same way in both modes.
            consumoValue.SetBackgroundColor(isModeLoad ? Tools.GetColor(ColorApp.LOAD_BG_LBL_ORE_FREE) : Tools.GetColor(ColorApp.WHITE));
        }

        public void SetOreFree(string title, string value, bool isModeLoad)
        {
            oreLabel.Text = title;
            oreValue.Text = value;
            oreValue.SetBackgroundColor(isModeLoad ? Tools.GetColor(ColorApp.LOAD_BG_LBL_ORE_FREE) : Tools.GetColor(ColorApp.WHITE));
        }

        /// <summary>
        /// Unlike the other two rows, this one also has a subtitle line, which is written to
        /// spesaIva.
        /// </summary>
        public void SetSpesaCompEnergia(string title, string subTitle, string value, bool isModeLoad)
        {
            spesaLabel.Text = title;
            spesaIva.Text = subTitle;
            spesaValue.Text = value;
            spesaValue.SetBackgroundColor(isModeLoad ? Tools.GetColor(ColorApp.LOAD_BG_LBL_ORE_FREE) : Tools.GetColor(ColorApp.WHITE));
        }
    }
}
