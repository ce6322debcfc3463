/*
 * Lists the QR payment history that StoricoPagamentiQRCodePresenter loads, turning its history
 * sections into the rows of the bill adapter. The presenter supplies the page title as a property,
 * read right after construction, and later pushes the list, an informational message and the
 * list's visibility through PopulateList. PopulateList can therefore be called from a background
 * thread. Rows is internal and static so that the QR bill summary can reuse the same conversion.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Droid.Application.DettaglioBollettaRata.Adapters;
using NewLoyalty.QRCode;
using NewLoyalty.QRCode.Model;

namespace NewLoyalty.Droid.Application.Novita.Fragments
{
    /// <summary>
    /// The bills paid by QR code, by year, pushed over the QR landing; a message when there are none.
    /// </summary>
    public class StoricoPagamentiQRCodeFragment : BaseFragment, IStoricoPagamentiQRCode
    {
        private StoricoPagamentiQRCodePresenter presenter;
        private TextView msgTv;
        private RecyclerView listRv;

        public static StoricoPagamentiQRCodeFragment CreateInstance()
        {
            return new StoricoPagamentiQRCodeFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_storico_pagamenti_qr, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            msgTv = view.FindViewById<TextView>(Resource.Id.storico_qr_msg_tv);
            listRv = view.FindViewById<RecyclerView>(Resource.Id.storico_qr_rv);
            // A vertical layout manager has to be in place before PopulateList sets an adapter.
            listRv.SetLayoutManager(new LinearLayoutManager(Context));
            presenter = new StoricoPagamentiQRCodePresenter(this);
            // The title is read synchronously from the presenter before OnViewReady, so it shows
            // even while the list is loading.
            view.FindViewById<TextView>(Resource.Id.storico_qr_title_tv).Text = presenter.TitlePage;
            view.FindViewById<ImageView>(Resource.Id.storico_qr_back_iv).Click += (sender, e) => presenter.TapBack();
            presenter.OnViewReady();
        }

        public void PopulateList(List<SezioneDettaglioStorico> list, string msgInformativo, bool isVisibleTableView)
        {
            Activity?.RunOnUiThread(() =>
            {
                msgTv.Text = msgInformativo;
                // The message hides when null or empty. It is independent of the list's flag, so
                // the message and the list can both show, or neither.
                msgTv.Visibility = string.IsNullOrEmpty(msgInformativo) ? ViewStates.Gone : ViewStates.Visible;
                listRv.Visibility = isVisibleTableView ? ViewStates.Visible : ViewStates.Gone;
                // A new adapter is set on every call, even when the list is hidden, which replaces
                // any previous rows.
                listRv.SetAdapter(new BolletteRateizzateAdapter(Rows(list)));
            });
        }

        /// <summary>
        /// The rows as the bill summary's adapter shows them: a header or a bold row as a total, a
        /// row as label and value, a line as a separator; spaces are left out.
        /// </summary>
        internal static List<SezioneDettaglioBolletta> Rows(IEnumerable<SezioneDettaglioStorico> list)
        {
            // A null list gives an empty one, and order is kept. For example, [header, bold row,
            // plain row, SPACE, LINE] gives TOTALE_PIANO with the header's title and no value,
            // TOTALE_PIANO with the row's title and desc, DETAIL with title and desc, then
            // SEPARATOR. A section that is neither a RowDetail nor a RowHeader becomes
            // TOTALE_PIANO with no title.
            return (list ?? new List<SezioneDettaglioStorico>()).Where(r => r.tipoSezione != TipoSezione.SPACE).Select(r => (SezioneDettaglioBolletta)(r.tipoSezione == TipoSezione.LINE
                ? new SectionRiepilogoBolletteRateizzate(TypeRiepilogoBollette.SEPARATOR)
                : new SectionRiepilogoBolletteRateizzate(r is RowDetail row && !row.isBold ? TypeRiepilogoBollette.DETAIL : TypeRiepilogoBollette.TOTALE_PIANO,
                    (r as RowDetail)?.title ?? (r as RowHeader)?.title, (r as RowDetail)?.desc))).ToList();
        }

        public void ClosePage()
        {
            (Activity as BaseActivity)?.BackStackFragment();
        }

        public void Loader(bool isShow)
        {
            // Marshalled to the UI thread because the presenter may call it from a background
            // task.
            Activity?.RunOnUiThread(() => (Activity as BaseActivity)?.Loader(isShow));
        }
    }
}
