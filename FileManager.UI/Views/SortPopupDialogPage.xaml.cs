/*
 * Code-behind for a StackLayout view whose XAML is compiled at build time.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileManager.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SortPopupDialogPage : StackLayout
    {
        public SortPopupDialogPage()
        {
            // Builds the controls declared in the paired XAML before anything uses them.
            InitializeComponent();
        }
    }
}
