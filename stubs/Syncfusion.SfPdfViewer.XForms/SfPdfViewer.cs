// Stand-in for Syncfusion's SfPdfViewer: it holds the document stream; there is no renderer.
using System.IO;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : View
    {
        public static readonly BindableProperty InputFileStreamProperty =
            BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer));

        public SfPdfViewer() => SyncfusionLicenseProvider.ValidateLicense(nameof(SfPdfViewer));

        public Stream InputFileStream
        {
            get => (Stream)GetValue(InputFileStreamProperty);
            set => SetValue(InputFileStreamProperty, value);
        }
    }
}
