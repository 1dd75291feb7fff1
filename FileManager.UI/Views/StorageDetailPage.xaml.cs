/*
 * Xamarin.Forms page whose constructor only builds the layout declared in its XAML.
 */
using Xamarin.Forms;

namespace FileManager.UI.Views
{
    public partial class StorageDetailPage : ContentPage
    {
        public StorageDetailPage()
        {
            InitializeComponent();
        }
    }
}
