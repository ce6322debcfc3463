/*
 * Shows the QR-coded bill summary that RiepilogoQRCodePresenter prepares, and runs the payment as
 * two chained activity results. The presenter fills the title and the label/value list, and on pay
 * it calls CheckEmail with the payment data and an ActionPayment. The e-mail activity returns only
 * the payment data, so the action is kept in a field. OnActivityResult then starts SiaActivity
 * with the confirmed model and the saved action, and pops this fragment once SiaActivity reports a
 * payment done.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Dispositive.ModPagamento;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioBollettaRata.Adapters;
using NewLoyalty.Droid.Application.Sia;
using NewLoyalty.Models.Sia;
using NewLoyalty.QRCode;
using NewLoyalty.QRCode.Model;

namespace NewLoyalty.Droid.Application.Novita.Fragments
{
    /// <summary>
    /// The summary of the bill a QR code named, pushed over the QR landing; paying goes through the
    /// e-mail check and the payment page.
    /// </summary>
    public class RiepilogoQRCodeFragment : BaseFragment, IRiepilogoQRCode
    {
        private RiepilogoQRCodePresenter presenter;
        private TextView titleTv, subTitleTv;
        private Button pagaBtn;
        private RecyclerView listRv;
        /// <summary>
        /// CheckEmail sets this and OnActivityResult reads it, because the e-mail activity's result
        /// carries only the payment model.
        /// </summary>
        private ActionPayment action;

        public static RiepilogoQRCodeFragment CreateInstance()
        {
            return new RiepilogoQRCodeFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_riepilogo_qr, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            titleTv = view.FindViewById<TextView>(Resource.Id.riepilogo_qr_title_tv);
            subTitleTv = view.FindViewById<TextView>(Resource.Id.riepilogo_qr_subtitle_tv);
            pagaBtn = view.FindViewById<Button>(Resource.Id.riepilogo_qr_paga_btn);
            listRv = view.FindViewById<RecyclerView>(Resource.Id.riepilogo_qr_rv);
            // A vertical LinearLayoutManager is set once, before SetList attaches any adapter.
            listRv.SetLayoutManager(new LinearLayoutManager(Context));
            presenter = new RiepilogoQRCodePresenter(this);
            view.FindViewById<ImageView>(Resource.Id.riepilogo_qr_back_iv).Click += (sender, e) => presenter.TapBack();
            pagaBtn.Click += (sender, e) => presenter.TapPagaOra();
            // Called after the lookups and listeners, so SetInfoPage and SetList find their views.
            presenter.OnViewReady();
        }

        public void SetInfoPage(string title, string subTitle, string titleButton)
        {
            titleTv.Text = title;
            subTitleTv.Text = subTitle;
            pagaBtn.Text = titleButton;
        }

        public void SetList(Dictionary<string, string> body)
        {
            // Each dictionary entry becomes a RowDetail of section ROW and goes through
            // StoricoPagamentiQRCodeFragment.Rows. The summary therefore uses the same mapping and
            // BolletteRateizzateAdapter as the payment history, and rows follow the dictionary's
            // enumeration order.
            listRv.SetAdapter(new BolletteRateizzateAdapter(StoricoPagamentiQRCodeFragment.Rows(body.Select(kv => new RowDetail(kv.Key, kv.Value, TipoSezione.ROW, false)))));
        }

        public void CheckEmail(SiaPagamentiModel model, ActionPayment action)
        {
            this.action = action;
            // StartActivityForResult on the fragment sends the answer to this fragment's
            // OnActivityResult under CHECK_EMAIL_REQUEST.
            StartActivityForResult(CheckEmailPagamentiActivity.CreateIntent(Activity, model), CheckEmailPagamentiActivity.CHECK_EMAIL_REQUEST);
        }

        public void GoToPagamento(SiaPagamentiModel pagModel, ActionPayment action)
        {
            // The request code SIA_REQUEST lets OnActivityResult tell the gateway's answer from
            // the e-mail step's.
            StartActivityForResult(SiaActivity.PagamentoIntent(Activity, pagModel, action), SiaActivity.SIA_REQUEST);
        }

        /// <summary>
        /// The e-mail confirmed opens the payment page; a payment done closes the summary.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only Ok moves on; the Canceled answer from the e-mail page's back leaves the summary
            // as it was.
            if (requestCode == CheckEmailPagamentiActivity.CHECK_EMAIL_REQUEST && resultCode == (int)Android.App.Result.Ok)
            {
                // The model comes from the e-mail activity's result, the one carrying the
                // confirmed address, not from the model first passed to CheckEmail.
                GoToPagamento(CheckEmailPagamentiActivity.Model(data), action);
            }
            else if (requestCode == SiaActivity.SIA_REQUEST && SiaActivity.PaymentDone(data))
            {
                // Any other SIA answer, such as an exit or an error, leaves the summary open so
                // the user can pay again.
                ClosePage();
            }
        }

        public void ClosePage()
        {
            (Activity as BaseActivity)?.BackStackFragment();
        }

        public void Loader(bool isShow)
        {
            // Marshalled to the UI thread because the presenter can toggle the loader from a
            // background task.
            Activity?.RunOnUiThread(() => (Activity as BaseActivity)?.Loader(isShow));
        }
    }
}
