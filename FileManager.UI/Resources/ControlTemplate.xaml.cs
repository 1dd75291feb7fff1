/*
 * Code-behind for a resource dictionary; its entries live in the companion XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileManager.UI.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControlTemplate : ResourceDictionary
    {
        public ControlTemplate()
        {
            // Populates this dictionary from the compiled XAML markup.
            InitializeComponent();
        }
    }
}
