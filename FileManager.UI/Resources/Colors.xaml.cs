/*
 * Code-behind for a resource dictionary whose entries are defined in its build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileManager.UI.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Colors : ResourceDictionary
    {
        public Colors()
        {
            // Adds the XAML-declared entries; skipping it leaves the dictionary empty.
            InitializeComponent();
        }
    }
}
