/*
 * Resource dictionary whose entries come only from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileManager.UI.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Sizes : ResourceDictionary
    {
        public Sizes()
        {
            // Adds the markup's entries each time an instance is created.
            InitializeComponent();
        }
    }
}
