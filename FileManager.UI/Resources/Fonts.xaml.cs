/*
 * Code-behind that fills this resource dictionary from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileManager.UI.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fonts : ResourceDictionary
    {
        public Fonts()
        {
            // Loads the compiled markup into this dictionary on construction.
            InitializeComponent();
        }
    }
}
