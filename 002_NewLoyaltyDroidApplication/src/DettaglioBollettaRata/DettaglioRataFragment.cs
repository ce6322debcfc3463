/*
 * Shows one instalment through PresenterDettaglioRata, reusing the InfoGenericheBollettaView of
 * the bill screen. The instalment travels as JSON in the fragment arguments. The presenter is
 * created in OnCreate, and once the view exists OnViewCreated loads the instalment into it and
 * reads the title. The presenter calls GetSezioni to fill the view, and the pay tap goes to
 * presenter.ItemClick. The e-mail check and the payment page are started through
 * CheckEmailPagamenti and StartSiaPagamentiRata, and their results return in OnActivityResult.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Bollette.Rata;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioBollettaRata.Ui;
using NewLoyalty.Droid.Application.Sia;
using NewLoyalty.Dispositive.ModPagamento;
using NewLoyalty.Models.Sia;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.DettaglioBollettaRata
{
    /// <summary>
    /// One instalment of a plan, pushed over the plan: its data and pay button. Paying goes through
    /// the e-mail check and the payment page; a paid instalment is shown as being paid.
    /// </summary>
    public class DettaglioRataFragment : BaseFragment, IDettaglioRata, InfoGenericheBollettaView.IInfoGenericheListener
    {
        private const string KEY_RATA = "KEY_RATA";

        private PresenterDettaglioRata presenter;
        private InfoGenericheBollettaView infoView;

        public static DettaglioRataFragment CreateInstance(ElencoRate rata)
        {
            var args = new Bundle();
            args.PutString(KEY_RATA, JsonConvert.SerializeObject(rata));
            return new DettaglioRataFragment { Arguments = args };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Created before any view exists, so it outlives view recreation; OnViewCreated
            // re-initializes it with the stored instalment each time.
            presenter = new PresenterDettaglioRata(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dettaglio_rata, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            view.FindViewById<ImageView>(Resource.Id.dettaglio_rata_back_iv).Click += (sender, e) => (Activity as BaseActivity)?.BackStackFragment();
            infoView = view.FindViewById<InfoGenericheBollettaView>(Resource.Id.dettaglio_rata_info_view);
            infoView.Listener = this;
            presenter.OnViewReady();
            // The "null" fallback makes Json.NET return null rather than throw when the argument
            // is missing.
            presenter.InitView(JsonConvert.DeserializeObject<ElencoRate>(Arguments.GetString(KEY_RATA) ?? "null"));
            view.FindViewById<TextView>(Resource.Id.dettaglio_rata_title_tv).Text = presenter.GetTitleSection();
        }

        public void GetSezioni(List<TipoSezioneBolletta> listaSezioni)
        {
            // Only the general-data section exists here, so the list of section types is ignored.
            Activity?.RunOnUiThread(() => infoView.PopulateView(presenter.GetDataBySection(TipoSezioneBolletta.INFO_GENERICHE)));
        }

        public void OnPagaClick(SectionInfoGenericheBolletta model) => presenter.ItemClick(model);

        public void CheckEmailPagamenti(SiaPagamentiModel pagamentiModel)
        {
            StartActivityForResult(CheckEmailPagamentiActivity.CreateIntent(Activity, pagamentiModel), CheckEmailPagamentiActivity.CHECK_EMAIL_REQUEST);
        }

        public void StartSiaPagamentiRata(SiaPagamentiModel siaPagamentiModel)
        {
            StartActivityForResult(SiaActivity.PagamentoIntent(Activity, siaPagamentiModel, ActionPayment.PAGAMENTO_SIA), SiaActivity.SIA_REQUEST);
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // An Ok e-mail check starts the payment with the model returned in its result data.
            if (requestCode == CheckEmailPagamentiActivity.CHECK_EMAIL_REQUEST && resultCode == (int)Android.App.Result.Ok)
            {
                StartSiaPagamentiRata(CheckEmailPagamentiActivity.Model(data));
            }
            else if (requestCode == SiaActivity.SIA_REQUEST && SiaActivity.PaymentDone(data))
            {
                // The instalment is read again from the arguments, which hold it as it was opened.
                // GetSezioni runs last, so the redraw reads the presenter after both the update
                // and the flag; it is passed null because it ignores its list.
                presenter.UpdateBollettaForSiaPaymentSuccessful(JsonConvert.DeserializeObject<ElencoRate>(Arguments.GetString(KEY_RATA) ?? "null"));
                presenter.MockRataInPagamento = true;
                GetSezioni(null);
            }
        }

        public void Loader(bool isShow)
        {
            // The loader change is posted to the UI thread and shown by the hosting BaseActivity,
            // if there is one.
            Activity?.RunOnUiThread(() => (Activity as BaseActivity)?.Loader(isShow));
        }
    }
}
