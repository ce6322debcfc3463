/*
 * View capability to show a PDF from raw bytes with a title.
 */
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Forniture.Interface
{
    public interface IDownload : IBaseView
    {
        void GoToPdf(byte[] pdfByte, string title);
    }
}
