// Stand-in for ZXing.Net.Mobile (ZXing.Mobile), written from this app's calls: the camera scanner over the current
// activity. It shows as a dialog with the scanner's top and bottom texts; back cancels it (Scan answers null), and the
// host command "scan TEXT" is the code the camera reads (Scan answers it as a ZXing.Result of the real ZXing.Net).
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }
    }

    public class MobileBarcodeScanner
    {
        public string TopText { get; set; }
        public string BottomText { get; set; }

        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            var answer = new TaskCompletionSource<Result>();
            DeviceRuntime.Post(() => new ScannerDialog(DeviceRuntime.CurrentActivity, this, options, answer).Show());
            return answer.Task;
        }

        /// <summary>The camera's view: answered by the code read (Read) or cancelled.</summary>
        public sealed class ScannerDialog : Dialog
        {
            private readonly MobileBarcodeScanner scanner;
            private readonly MobileBarcodeScanningOptions options;
            private readonly TaskCompletionSource<Result> answer;

            internal ScannerDialog(Context context, MobileBarcodeScanner scanner, MobileBarcodeScanningOptions options, TaskCompletionSource<Result> answer) : base(context)
            {
                this.scanner = scanner;
                this.options = options;
                this.answer = answer;
                CancelEvent += (s, e) => answer.TrySetResult(null);
            }

            public override string ScreenTitle => scanner.TopText;
            public override string ScreenMessage => scanner.BottomText;

            /// <summary>The camera reads a code of the first format asked for (QR code when none is asked).</summary>
            public void Read(string text)
            {
                Dismiss();
                var format = options?.PossibleFormats?.Count > 0 ? options.PossibleFormats[0] : BarcodeFormat.QR_CODE;
                answer.TrySetResult(new Result(text, null, null, format));
            }
        }
    }
}
