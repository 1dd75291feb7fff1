/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileManager.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FolderDetailPage : ContentPage
    {
        public FolderDetailPage()
        {
            // Creates the XAML-declared controls, which don't exist before this call.
            InitializeComponent();
        }
    }
}
