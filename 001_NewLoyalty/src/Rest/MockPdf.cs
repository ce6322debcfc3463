using System.IO;
using System.Reflection;

namespace NewLoyalty.Rest
{
    /// <summary>
    /// The bill PDF answered in Mock mode, embedded as NewLoyalty.Resources.MockPdf.pdf.
    /// </summary>
    public static class MockPdf
    {
        public static byte[] GetPdfMock()
        {
            using (var stream = typeof(MockPdf).GetTypeInfo().Assembly.GetManifestResourceStream("NewLoyalty.Resources.MockPdf.pdf"))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
