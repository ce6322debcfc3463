/*
 * Shows the supply's payment method and routes its buttons. The presenter is made in OnCreate and
 * receives the card in OnViewCreated. It answers with a ModPagModel through UpdateView, which
 * fills the texts and shows one button per button model present. It also stores the model, whose
 * button entries the taps hand back to presenter.TapCta. The presenter then calls StartSaleforce
 * or StartSiaDomiciliazione to open the page for the method chosen.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Dispositive.ModPagamento;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Sia;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Models.Dispositive;
using Newtonsoft.Json;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// The supply's payment method, pushed over its detail: the method in use, its change and the
    /// other methods offered. Card and PayPal debits open the payment gateway's page, the bank debit
    /// and the postal slip the dispositive component.
    /// </summary>
    public class LandingModPagFragment : BaseFragment, IModPag
    {
        /// <summary>
        /// The only Arguments key: the card as JSON.
        /// </summary>
        private const string KEY_CARD = "KEY_CARD";

        private ModPagPresenter presenter;
        private TextView toolbarTv, titoloTv, valoreTv, cambiaTv;
        private Button modificaBtn, button1Btn, button2Btn, button3Btn;
        /// <summary>
        /// The model last shown; the four buttons read their entries from it when tapped.
        /// </summary>
        private ModPagModel model;

        public static LandingModPagFragment CreateInstance(Card card)
        {
            var args = new Bundle();
            args.PutString(KEY_CARD, JsonConvert.SerializeObject(card));
            return new LandingModPagFragment { Arguments = args };
        }

        /// <summary>
        /// The presenter exists before the view, so the title and OnViewReady below can use it.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            presenter = new ModPagPresenter(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_landing_mod_pag, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            toolbarTv = view.FindViewById<TextView>(Resource.Id.mod_pag_toolbar_tv);
            titoloTv = view.FindViewById<TextView>(Resource.Id.mod_pag_titolo_tv);
            valoreTv = view.FindViewById<TextView>(Resource.Id.mod_pag_valore_tv);
            cambiaTv = view.FindViewById<TextView>(Resource.Id.mod_pag_cambia_tv);
            modificaBtn = view.FindViewById<Button>(Resource.Id.mod_pag_modifica_btn);
            button1Btn = view.FindViewById<Button>(Resource.Id.mod_pag_button1_btn);
            button2Btn = view.FindViewById<Button>(Resource.Id.mod_pag_button2_btn);
            button3Btn = view.FindViewById<Button>(Resource.Id.mod_pag_button3_btn);
            // Before the first UpdateView the model is null, and a tap passes null to TapCta.
            modificaBtn.Click += (sender, e) => presenter.TapCta(model?.modifica);
            button1Btn.Click += (sender, e) => presenter.TapCta(model?.button1);
            button2Btn.Click += (sender, e) => presenter.TapCta(model?.button2);
            button3Btn.Click += (sender, e) => presenter.TapCta(model?.button3);
            // Back pops this page off the activity's stack.
            view.FindViewById<ImageView>(Resource.Id.mod_pag_back_iv).Click += (sender, e) => (Activity as BaseActivity)?.BackStackFragment();
            toolbarTv.Text = presenter.GetTitle();
            // The card is rebuilt from Arguments and handed over after the handlers are set.
            presenter.OnViewReady(JsonConvert.DeserializeObject<Card>(Arguments.GetString(KEY_CARD)));
        }

        public void UpdateView(ModPagModel model)
        {
            // The update runs on the UI thread and is skipped when the fragment is detached.
            Activity?.RunOnUiThread(() =>
            {
                this.model = model;
                titoloTv.Text = model.titolo;
                valoreTv.Text = model.valoreModalitaDiPagamento;
                cambiaTv.Text = model.titoloCambiaModalitaDiPagamento;
                // The change-method title is hidden when it is empty.
                cambiaTv.Visibility = string.IsNullOrEmpty(model.titoloCambiaModalitaDiPagamento) ? ViewStates.Gone : ViewStates.Visible;
                // Each button shows only when its model is present, so the number of buttons
                // follows the model.
                Bind(modificaBtn, model.modifica);
                Bind(button1Btn, model.button1);
                Bind(button2Btn, model.button2);
                Bind(button3Btn, model.button3);
            });
        }

        /// <summary>
        /// A null button model hides the button and clears its text.
        /// </summary>
        private static void Bind(Button button, PaymentModeButton model)
        {
            button.Visibility = model == null ? ViewStates.Gone : ViewStates.Visible;
            button.Text = model?.name;
        }

        /// <summary>
        /// Opens the dispositive web view with the container the presenter prepared.
        /// </summary>
        public void StartSaleforce(SalesForceContainer container)
        {
            Utility.Dispositive.HomeHelperDroid.OpenSalesForceWebView(Activity, container);
        }

        public void StartSiaDomiciliazione(Card card, FattibilitaMMPResponse responseFattMMP, ActionPayment action, bool isModificaDom, PaymentType paymentType)
        {
            // The payment gateway's activity is started with the card, the feasibility answer, the
            // change flag and the payment type.
            StartActivity(SiaActivity.DomiciliazioneIntent(Activity, card, responseFattMMP, isModificaDom, paymentType));
        }

        public void Loader(bool isShow)
        {
            // The loader is also switched on the UI thread, since the presenter may call it from
            // another thread.
            Activity?.RunOnUiThread(() => (Activity as BaseActivity)?.Loader(isShow));
        }
    }
}
