/*
 * Shows a bill or an instalment plan as a column of optional sections, each filled from a
 * DettaglioBollettaPresenter that this fragment both drives and serves as the view for. The bill
 * travels as JSON in the fragment arguments: OnCreate reads it back, OnViewCreated binds the
 * widgets and calls Init, and the presenter then calls GetSezioni to choose which sections are
 * visible and fill them. Taps from the section views, the adapters and the document links go back
 * to presenter.ItemClick, and the presenter answers through the navigation methods here. For a
 * single bill, OnActivityResult saves the paid bill into the arguments and rebuilds the presenter.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Bollette.Interface;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Bollette.Presenter;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioBollettaRata.Adapters;
using NewLoyalty.Droid.Application.DettaglioBollettaRata.Ui;
using NewLoyalty.Droid.Application.Sia;
using NewLoyalty.Dispositive.ModPagamento;
using NewLoyalty.Helper;
using NewLoyalty.Home.Enums;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Sia;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.DettaglioBollettaRata
{
    /// <summary>
    /// A bill's detail, pushed in the supplies tab: its general data and pay button, its documents
    /// (PDF, multi-bill summary, subscription receipt), the instalment plan it is in; opened with
    /// isPianoDiRateizzazione it is the plan itself (its bills and instalments). Paying goes through
    /// the e-mail check and the payment page; a paid bill is shown as being paid.
    /// </summary>
    public class DettaglioBollettaRataFragment : BaseFragment, IDettaglioBolletta, InfoGenericheBollettaView.IInfoGenericheListener,
        DettaglioRateizzazioneView.IDettaglioRateizzazioneListener, DettaglioRicevutaView.IDettaglioRicevutaListener, RateListAdapter.IRateListListener
    {
        /// <summary>
        /// Argument keys shared by CreateInstance, OnCreate and OnActivityResult; the bill under
        /// KEY_BOLLETTA is JSON and is rewritten there after a payment.
        /// </summary>
        private const string KEY_BOLLETTA = "KEY_BOLLETTA", KEY_PIANO = "KEY_PIANO";

        /// <summary>
        /// Replaced on every Init, so GetSezioni and ItemClick read the latest presenter.
        /// </summary>
        private DettaglioBollettaPresenter presenter;
        private Bolletta bolletta;
        /// <summary>
        /// Passed to InitView, and it stops the post-payment update in OnActivityResult.
        /// </summary>
        private bool isPiano;
        private TextView titleTv, documentiHeaderTv, multibillHeaderTv, multibillTv;
        /// <summary>
        /// Two fixed slots for document links; GetSezioni shows at most this many documents and
        /// hides the slots beyond the list.
        /// </summary>
        private TextView[] documentiTv;
        private View documentiLl, multibillLl;
        private InfoGenericheBollettaView infoView;
        private DettaglioRateizzazioneView rateizzazioneView;
        private BolletteRateizzateView riepilogoView;
        private RateView rateView;
        private DettaglioRicevutaView ricevutaView;
        private readonly DettaglioBollettaRataFragmentService service = new DettaglioBollettaRataFragmentService();

        public static DettaglioBollettaRataFragment CreateInstance(Bolletta bolletta, bool isPianoDiRateizzazione = false)
        {
            var args = new Bundle();
            // Serializing to JSON puts the bill in the Bundle, so Android can rebuild the fragment
            // from its arguments after recreation. Because the fragment holds a copy, later
            // changes to the caller's object do not reach it.
            args.PutString(KEY_BOLLETTA, JsonConvert.SerializeObject(bolletta));
            args.PutBoolean(KEY_PIANO, isPianoDiRateizzazione);
            return new DettaglioBollettaRataFragment { Arguments = args };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // When no string is stored, the literal "null" makes Json.NET return null instead of
            // throwing on a null input.
            bolletta = JsonConvert.DeserializeObject<Bolletta>(Arguments.GetString(KEY_BOLLETTA) ?? "null");
            isPiano = Arguments.GetBoolean(KEY_PIANO);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_dettaglio_bolletta_rata, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            titleTv = view.FindViewById<TextView>(Resource.Id.dettaglio_bolletta_title_tv);
            view.FindViewById<ImageView>(Resource.Id.dettaglio_bolletta_back_iv).Click += (sender, e) => BackPage();
            infoView = view.FindViewById<InfoGenericheBollettaView>(Resource.Id.dettaglio_bolletta_info_view);
            infoView.Listener = this;
            rateizzazioneView = view.FindViewById<DettaglioRateizzazioneView>(Resource.Id.dettaglio_bolletta_rateizzazione_view);
            rateizzazioneView.Listener = this;
            riepilogoView = view.FindViewById<BolletteRateizzateView>(Resource.Id.dettaglio_bolletta_riepilogo_view);
            rateView = view.FindViewById<RateView>(Resource.Id.dettaglio_bolletta_rate_view);
            rateView.Listener = this;
            ricevutaView = view.FindViewById<DettaglioRicevutaView>(Resource.Id.dettaglio_bolletta_ricevuta_view);
            ricevutaView.Listener = this;
            documentiLl = view.FindViewById(Resource.Id.dettaglio_bolletta_documenti_ll);
            documentiHeaderTv = view.FindViewById<TextView>(Resource.Id.dettaglio_bolletta_documenti_header_tv);
            // Slot order matches list order: slot 0 opens item 0 of DOCUMENTAZIONE and slot 1
            // opens item 1.
            documentiTv = new[] { view.FindViewById<TextView>(Resource.Id.dettaglio_bolletta_documento1_tv), view.FindViewById<TextView>(Resource.Id.dettaglio_bolletta_documento2_tv) };
            for (var i = 0; i < documentiTv.Length; i++)
            {
                // A C# for loop shares one variable across iterations, so without this copy both
                // handlers would pass 2, the value i has after the loop ends.
                var index = i;
                documentiTv[i].Click += (sender, e) => ItemClick(TipoSezioneBolletta.DOCUMENTAZIONE, index);
            }
            multibillLl = view.FindViewById(Resource.Id.dettaglio_bolletta_multibill_ll);
            multibillHeaderTv = view.FindViewById<TextView>(Resource.Id.dettaglio_bolletta_multibill_header_tv);
            multibillTv = view.FindViewById<TextView>(Resource.Id.dettaglio_bolletta_multibill_tv);
            // The multi-bill link opens the first row of the MULTI_BILL section.
            multibillTv.Click += (sender, e) => ItemClick(TipoSezioneBolletta.MULTI_BILL, 0);
            // Init runs last so every widget the presenter's callbacks touch has already been
            // found.
            Init();
        }

        /// <summary>
        /// A new presenter builds the sections from the bill as it is now.
        /// </summary>
        private void Init()
        {
            presenter = new DettaglioBollettaPresenter(this);
            presenter.OnViewReady();
            presenter.InitView(bolletta, isPiano);
            // The title is read once the presenter holds the bill; UpdateSectionTitle falls back
            // to the same value.
            titleTv.Text = presenter.GetTitleSection();
        }

        private void ItemClick(TipoSezioneBolletta tipo, int position)
        {
            var section = presenter.GetDataBySection(tipo);
            // A tap on a slot beyond the section's rows, or on a section the presenter has not
            // built, does nothing. Example: with one document, slot 1 gives position 1 against
            // Count 1, so nothing happens.
            if (section != null && section.list.Count > position)
            {
                presenter.ItemClick(section.list[position]);
            }
        }

        public void GetSezioni(List<TipoSezioneBolletta> listaSezioni)
        {
            // All view work is posted to the UI thread, and the call does nothing while the
            // fragment has no activity. Each section is shown only when it is listed, and it is
            // then filled from the presenter's data for that type.
            Activity?.RunOnUiThread(() =>
            {
                Show(infoView, listaSezioni.Contains(TipoSezioneBolletta.INFO_GENERICHE), () => infoView.PopulateView(presenter.GetDataBySection(TipoSezioneBolletta.INFO_GENERICHE)));
                Show(rateizzazioneView, listaSezioni.Contains(TipoSezioneBolletta.DETTAGLIO_RATEIZZAZIONE), () => rateizzazioneView.PopulateView(presenter.GetDataBySection(TipoSezioneBolletta.DETTAGLIO_RATEIZZAZIONE)));
                Show(riepilogoView, listaSezioni.Contains(TipoSezioneBolletta.RIEPILOGO_BOLLETTE_RATEIZZATE), () => riepilogoView.PopulateView(presenter.GetDataBySection(TipoSezioneBolletta.RIEPILOGO_BOLLETTE_RATEIZZATE)));
                // The rate view takes the row list, so a missing RATE section passes null.
                Show(rateView, listaSezioni.Contains(TipoSezioneBolletta.RATE), () => rateView.PopulateView(presenter.GetDataBySection(TipoSezioneBolletta.RATE)?.list));
                Show(ricevutaView, listaSezioni.Contains(TipoSezioneBolletta.DETTAGLIO_RICEVUTA), () => ricevutaView.PopulateView(presenter.GetDataBySection(TipoSezioneBolletta.DETTAGLIO_RICEVUTA)));
                var documenti = presenter.GetDataBySection(TipoSezioneBolletta.DOCUMENTAZIONE);
                // Documents also need the section data to exist, since the fill step reads its
                // title and rows.
                Show(documentiLl, listaSezioni.Contains(TipoSezioneBolletta.DOCUMENTAZIONE) && documenti != null, () =>
                {
                    documentiHeaderTv.Text = documenti.title;
                    for (var i = 0; i < documentiTv.Length; i++)
                    {
                        // Example: with one document, slot 0 shows its title and slot 1 is hidden
                        // and cleared; a third document would have no slot.
                        documentiTv[i].Visibility = i < documenti.list.Count ? ViewStates.Visible : ViewStates.Gone;
                        documentiTv[i].Text = i < documenti.list.Count ? (documenti.list[i] as SectionDocumentoBolletta)?.title : null;
                    }
                });
                var multibill = presenter.GetDataBySection(TipoSezioneBolletta.MULTI_BILL);
                // The lifted comparison is false when multibill is null, so a missing section
                // hides the block instead of throwing.
                Show(multibillLl, listaSezioni.Contains(TipoSezioneBolletta.MULTI_BILL) && multibill?.list.Count > 0, () =>
                {
                    multibillHeaderTv.Text = multibill.title;
                    multibillTv.Text = (multibill.list[0] as SectionDocumentoBolletta)?.title;
                });
            });
        }

        /// <summary>
        /// Hidden sections are not populated, so their views keep their previous contents until
        /// they are shown again.
        /// </summary>
        private static void Show(View view, bool visible, Action populate)
        {
            view.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
            if (visible)
            {
                populate();
            }
        }

        public void UpdateSectionTitle(string title)
        {
            // An empty or null title restores the presenter's default.
            Activity?.RunOnUiThread(() => titleTv.Text = string.IsNullOrEmpty(title) ? presenter.GetTitleSection() : title);
        }

        public void UpdateSection(DettaglioBollettaModel modelSection, int positionSection, int positionRow)
        {
            // Only RATE, RIEPILOGO_BOLLETTE_RATEIZZATE and INFO_GENERICHE sections are redrawn;
            // any other type, or a null model, leaves the screen as it is.
            Activity?.RunOnUiThread(() =>
            {
                if (modelSection?.tipoSezione == TipoSezioneBolletta.RATE)
                    rateView.RefreshList(modelSection.list);
                else if (modelSection?.tipoSezione == TipoSezioneBolletta.RIEPILOGO_BOLLETTE_RATEIZZATE)
                    riepilogoView.RefreshList(modelSection.list);
                else if (modelSection?.tipoSezione == TipoSezioneBolletta.INFO_GENERICHE)
                    infoView.PopulateView(modelSection);
            });
        }

        /// <summary>
        /// Every section-view and adapter tap passes the tapped row to the same
        /// presenter.ItemClick.
        /// </summary>
        public void OnPagaClick(SectionInfoGenericheBolletta model) => presenter.ItemClick(model);

        public void OnPianoDiRateizzazioneClick(SectionDettaglioRateizzazione model) => presenter.ItemClick(model);

        public void OnDettaglioRicevutaClick(SectionDocumentoBolletta model) => presenter.ItemClick(model);

        public void OnItemClick(SectionRate item) => presenter.ItemClick(item);

        public void GoToRicevuta(string htmlm, string title)
        {
            // The receipt HTML becomes a base64 data URI, so the web view loads it without a file
            // or a server; null HTML gives an empty page.
            var page = "data:text/html;charset=utf-8;base64," + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(htmlm ?? ""));
            Activity?.RunOnUiThread(() => (Activity as BaseActivity)?.OpenWebView(page, title, ColorApp.MAGENTA));
        }

        /// <summary>
        /// The plan opens as a new instance of this fragment with isPianoDiRateizzazione true,
        /// stacked in the supplies tab above the bill.
        /// </summary>
        public void GoToDettaglioDiRateizzazione(Bolletta bolletta)
        {
            (Activity as BaseActivity)?.PushFragmentInTab(CreateInstance(bolletta, true), Tabs.FORNITURE);
        }

        public void GoToDettaglioRata(ElencoRate rata)
        {
            (Activity as BaseActivity)?.PushFragmentInTab(DettaglioRataFragment.CreateInstance(rata), Tabs.FORNITURE);
        }

        public void CheckEmailPagamenti(SiaPagamentiModel pagModel)
        {
            // The result comes back in OnActivityResult, which starts the payment only when the
            // check ends with Ok.
            StartActivityForResult(CheckEmailPagamentiActivity.CreateIntent(Activity, pagModel), CheckEmailPagamentiActivity.CHECK_EMAIL_REQUEST);
        }

        public void StartSiaPagamenti(SiaPagamentiModel pagModel)
        {
            StartActivityForResult(SiaActivity.PagamentoIntent(Activity, pagModel, ActionPayment.PAGAMENTO_SIA), SiaActivity.SIA_REQUEST);
        }

        /// <summary>
        /// The e-mail confirmed opens the payment page; a payment done marks the bill as being paid.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == CheckEmailPagamentiActivity.CHECK_EMAIL_REQUEST && resultCode == (int)Android.App.Result.Ok)
            {
                StartSiaPagamenti(CheckEmailPagamentiActivity.Model(data));
            }
            else if (requestCode == SiaActivity.SIA_REQUEST && SiaActivity.PaymentDone(data) && !isPiano)
            {
                // The updated bill is written back into the arguments so a recreated fragment
                // still shows it as being paid, then Init rebuilds the presenter and the sections
                // from it.
                bolletta = presenter.UpdateBollettaForSiaPaymentSuccessful(bolletta);
                Arguments.PutString(KEY_BOLLETTA, JsonConvert.SerializeObject(bolletta));
                Init();
            }
        }

        public void BackPage()
        {
            Activity?.RunOnUiThread(() => (Activity as BaseActivity)?.BackStackFragment());
        }

        public void ShowAlert(ConfermaModel model)
        {
            Activity?.RunOnUiThread(() =>
            {
                var intent = new Intent(Activity, typeof(ConfermaActivity));
                intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(model));
                StartActivityForResult(intent, CONFERMA_REQUEST);
            });
        }

        public void GoToPdf(byte[] pdfByte, string title)
        {
            // SaveAndShowPDF returns at once on a null activity or null bytes.
            Activity?.RunOnUiThread(() => service.SaveAndShowPDF(Activity, pdfByte));
        }

        public void Loader(bool isShow)
        {
            Activity?.RunOnUiThread(() => (Activity as BaseActivity)?.Loader(isShow));
        }
    }
}
