/*
 * Connects the QR payment landing screen to QRCodePresenter as a passive view. OnViewCreated finds
 * the views, builds the presenter, hooks the back, history and scan taps to it and then calls
 * OnViewReady; from then on the presenter fills the texts through SetHeader and moves the user
 * with the GoTo and ClosePage methods. GoToScanner turns a missing camera permission into a
 * runtime request, and a grant replays the scan tap on the presenter. A scanned text goes back to
 * the presenter for validation. Its outcome arrives through GoToRiepilogo or GoToKoPage, and both
 * of those hop to the UI thread.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Home.Enums;
using NewLoyalty.QRCode;
using NewLoyalty.ServiceError.Model;
using ZXing.Mobile;

namespace NewLoyalty.Droid.Application.Novita.Fragments
{
    /// <summary>
    /// Pay by QR code, pushed in the Novità tab: what the service does, the QR payment history and
    /// the camera scanner; a code read is checked and, when the bill can be paid, its summary opens.
    /// </summary>
    public class LandingPagaQrFragment : BaseFragment, IQRCode
    {
        /// <summary>
        /// Built in OnViewCreated, so it is null until the view exists; every tap handler and
        /// callback here relies on that.
        /// </summary>
        private QRCodePresenter presenter;
        private TextView toolbarTv, titleTv, descTv, storicoTv;
        private Button scanBtn;

        public static LandingPagaQrFragment CreateInstance()
        {
            return new LandingPagaQrFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_landing_paga_qr, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            toolbarTv = view.FindViewById<TextView>(Resource.Id.paga_qr_toolbar_tv);
            titleTv = view.FindViewById<TextView>(Resource.Id.paga_qr_title_tv);
            descTv = view.FindViewById<TextView>(Resource.Id.paga_qr_desc_tv);
            storicoTv = view.FindViewById<TextView>(Resource.Id.paga_qr_storico_tv);
            scanBtn = view.FindViewById<Button>(Resource.Id.paga_qr_scan_btn);
            // The presenter is built after the five lookups because its first calls write into
            // those fields.
            presenter = new QRCodePresenter(this);
            view.FindViewById<ImageView>(Resource.Id.paga_qr_back_iv).Click += (sender, e) => presenter.TapBack();
            storicoTv.Click += (sender, e) => presenter.TapStoricoPagamenti();
            scanBtn.Click += (sender, e) => presenter.TapInquadraLaBolletta();
            // OnViewReady comes last: SetHeader writes into the fields found above, so they must
            // be set before the presenter can fill them.
            presenter.OnViewReady();
        }

        public void SetHeader(string titleNavigation, string titlePage, string desc, string row, string titleButton)
        {
            toolbarTv.Text = titleNavigation;
            titleTv.Text = titlePage;
            // The description is HTML and is shown as spanned text; the other four strings are
            // plain.
            descTv.TextFormatted = Tools.GetSpannedFromHtml(desc);
            storicoTv.Text = row;
            scanBtn.Text = titleButton;
        }

        /// <summary>
        /// The camera needs its permission: asked first when not granted, the scan starts once given.
        /// </summary>
        public void GoToScanner(string title, string subtitle)
        {
            if (!PermissionManager.CameraPermissionGranted(Activity))
            {
                // Fragment.RequestPermissions sends the answer to this fragment's
                // OnRequestPermissionsResult under PermissionManager.CAMERA_RC; the return leaves
                // the scan to that callback.
                RequestPermissions(new[] { Android.Manifest.Permission.Camera }, PermissionManager.CAMERA_RC);
                return;
            }
            Scan(title, subtitle);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Only the camera request code with a first result of Granted goes on. A denial or an
            // empty result array does nothing, so the user has to tap again.
            if (requestCode == PermissionManager.CAMERA_RC && grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
            {
                // The grant replays the tap on the presenter instead of calling Scan directly, so
                // the titles come from the presenter again.
                presenter.TapInquadraLaBolletta();
            }
        }

        /// <summary>
        /// The code the camera reads is checked; a scan cancelled leaves the page as it is.
        /// </summary>
        private void Scan(string title, string subtitle)
        {
            var scanner = new MobileBarcodeScanner { TopText = title, BottomText = subtitle };
            // The options limit decoding to QR_CODE. The continuation can run off the UI thread,
            // so the result is handed over with RunOnUiThread, and Activity?. drops it once the
            // fragment is detached.
            scanner.Scan(new MobileBarcodeScanningOptions { PossibleFormats = new List<ZXing.BarcodeFormat> { ZXing.BarcodeFormat.QR_CODE } })
                .ContinueWith(scan => Activity?.RunOnUiThread(() =>
                {
                    if (scan.Result != null)
                    {
                        presenter.ValidateQrCode(scan.Result.Text);
                    }
                }));
        }

        public void GoToStorico()
        {
            (Activity as BaseActivity)?.PushFragmentInTab(StoricoPagamentiQRCodeFragment.CreateInstance(), Tabs.NOVITA);
        }

        public void GoToRiepilogo()
        {
            // Wrapped in RunOnUiThread so the presenter can call this from a background
            // continuation after validation.
            Activity?.RunOnUiThread(() => (Activity as BaseActivity)?.PushFragmentInTab(RiepilogoQRCodeFragment.CreateInstance(), Tabs.NOVITA));
        }

        public void GoToKoPage()
        {
            // Any failure shows the generic error alert, with no callbacks, and the user stays on
            // the landing.
            Activity?.RunOnUiThread(() => ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorGeneric(), null, null, null));
        }

        public void ClosePage()
        {
            (Activity as BaseActivity)?.BackStackFragment();
        }

        public void Loader(bool isShow)
        {
            // Marshalled to the UI thread like the navigation calls, because the presenter may
            // toggle the loader from a background task.
            Activity?.RunOnUiThread(() => (Activity as BaseActivity)?.Loader(isShow));
        }
    }
}
