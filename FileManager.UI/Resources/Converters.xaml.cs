/*
 * Resource dictionary code-behind whose constructor loads entries from XAML that is compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileManager.UI.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Converters : ResourceDictionary
    {
        public Converters()
        {
            // Without this call none of the markup's entries exist.
            InitializeComponent();
        }
    }
}
