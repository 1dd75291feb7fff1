using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileManager.UI.Resources
{
    public partial class Styles : ResourceDictionary
    {
		
		public Styles ()
		{
			this.InitializeComponent ();
        }
    }
}
