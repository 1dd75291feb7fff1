/*
 * Xamarin.Forms page code-behind whose constructor only builds its XAML-declared layout.
 */
using Prism.Mvvm;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;

namespace FileManager.UI.Views
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            // Creates the XAML-declared controls, which must exist before anything accesses them.
            InitializeComponent();
        }
    }
}
