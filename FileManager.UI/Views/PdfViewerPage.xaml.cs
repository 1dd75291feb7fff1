using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileManager.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfViewerPage : ContentPage
    {
        public PdfViewerPage()
        {
            // Prism autowiring supplies the binding context, whose stream the viewer shows.
            InitializeComponent();
        }
    }
}
