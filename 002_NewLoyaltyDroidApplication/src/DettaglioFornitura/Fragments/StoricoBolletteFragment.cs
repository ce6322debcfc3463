/*
 * Shows one contract account's bill archive and hands each tap to StoricoBollettePresenter. The
 * presenter is made and started in OnCreate, before any view exists. The account, supply code,
 * commodity and the fiber and subscription flags come from the arguments and reach it only through
 * Init in OnViewCreated; the page title is read from the presenter right after. Lists come back
 * through GetListBollette. A bill tap opens its detail through DettaglioFornituraService. A
 * multi-bill tap first checks the storage permission and then asks the presenter for the PDF,
 * which arrives in GoToPdf.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioBollettaRata;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.FornitureDetail;
using NewLoyalty.FornitureDetail.Interface;
using NewLoyalty.FornitureDetail.Presenter;
using NewLoyalty.Models.Alert;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// The bill archive of one contract account, pushed over the supply's detail: the bills to pay
    /// first, then one section per year; a bill opens its detail, a multi-bill its PDF.
    /// </summary>
    public class StoricoBolletteFragment : BaseFragment, IStoricoBollette, Adapters.BolletteListAdapter.IBolletteListListener
    {
        /// <summary>
        /// Argument keys: three strings and two bools written by CreateInstance.
        /// </summary>
        private const string KEY_CONTO = "KEY_CONTO", KEY_CODICE = "KEY_CODICE", KEY_COMMODITY = "KEY_COMMODITY", KEY_FIBRA = "KEY_FIBRA", KEY_SUBSCRIPTION = "KEY_SUBSCRIPTION";

        private StoricoBollettePresenter presenter;
        private BolletteView bolletteView;
        /// <summary>
        /// Made together with the fragment and used only to open a bill's detail.
        /// </summary>
        private readonly DettaglioFornituraService dettaglioFornituraService = new DettaglioFornituraService();

        public static StoricoBolletteFragment CreateInstance(string contoContrattuale, string codiceFornitura, string commodity, bool isFibra, bool isSubscription)
        {
            var args = new Bundle();
            args.PutString(KEY_CONTO, contoContrattuale);
            args.PutString(KEY_CODICE, codiceFornitura);
            args.PutString(KEY_COMMODITY, commodity);
            args.PutBoolean(KEY_FIBRA, isFibra);
            args.PutBoolean(KEY_SUBSCRIPTION, isSubscription);
            return new StoricoBolletteFragment { Arguments = args };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            presenter = new StoricoBollettePresenter(this);
            // Runs before OnCreateView while bolletteView is still null; the data arguments reach
            // the presenter only through Init below.
            presenter.OnViewReady();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_storico_bollette, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            bool isSubscription = Arguments.GetBoolean(KEY_SUBSCRIPTION);
            bolletteView = view.FindViewById<BolletteView>(Resource.Id.fragment_storico_bollette_view);
            // The subscription flag is also read once at the top of this method and passed to
            // Init.
            bolletteView.SetBolletteInfo(isSubscription, false);
            bolletteView.Listener = this;
            view.FindViewById<ImageView>(Resource.Id.fragment_storico_bollette_back_iv).Click += (sender, e) => ClosePage();
            presenter.Init(Arguments.GetString(KEY_CONTO), Arguments.GetString(KEY_CODICE), Arguments.GetString(KEY_COMMODITY), Arguments.GetBoolean(KEY_FIBRA), isSubscription);
            // The title is read after Init, the first point at which the presenter has the
            // arguments.
            view.FindViewById<TextView>(Resource.Id.fragment_storico_bollette_title_tv).Text = presenter.GetTitleView();
        }

        public void GetListBollette(List<SezioneDettaglioFornitura> listBollette)
        {
            // Posted to the UI thread; when the fragment is detached the list is dropped.
            Activity?.RunOnUiThread(() => bolletteView.PopulateView(listBollette));
        }

        public void OnItemClick(SectionBollette item)
        {
            presenter.ItemSelected(item);
        }

        /// <summary>
        /// async void, so the listener call returns at once; while storage permission still has to
        /// be requested, this tap only makes the request and downloads nothing.
        /// </summary>
        public async void OnMultibillClick(SectionBollette item)
        {
            if (PermissionManager.ShouldRequestPermissionForSavePdf((BaseActivity)Activity))
            {
                PermissionManager.RequestPermissionForStorage((BaseActivity)Activity);
            }
            else
            {
                await presenter.MultibillSelected(item?.bolletta);
            }
        }

        public void GoToDettaglioBolletta(Bolletta bolletta)
        {
            dettaglioFornituraService.GoToDettaglioBolletta(Activity, bolletta);
        }

        /// <summary>
        /// The Ore Free management opens from the supply's detail, which this archive was opened from.
        /// </summary>
        public void GoToGestisciOreFree()
        {
            // Going back to the supply's detail is done by popping this archive.
            ClosePage();
        }

        public void GoToPdf(byte[] pdfByte, string title)
        {
            // The title is not used; the bytes are handed to the service to be saved and shown.
            new DettaglioBollettaRataFragmentService().SaveAndShowPDF(Activity, pdfByte);
        }

        public void Loader(bool isShow)
        {
            (Activity as BaseActivity)?.Loader(isShow);
        }

        /// <summary>
        /// Shared by the back arrow and GoToGestisciOreFree; it is a no-op when the host is not a
        /// BaseActivity.
        /// </summary>
        public void ClosePage()
        {
            (Activity as BaseActivity)?.BackStackFragment();
        }

        /// <summary>
        /// The model is passed as it stands to the host's thank-you screen.
        /// </summary>
        public void ShowTYPOrKOP(ThankYouModel model)
        {
            (Activity as BaseActivity)?.ShowThankYouActivity(model);
        }
    }
}
