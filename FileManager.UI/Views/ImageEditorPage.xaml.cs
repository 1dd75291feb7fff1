using Xamarin.Forms;

namespace FileManager.UI.Views
{
	public partial class ImageEditorPage : ContentPage
	{
		public ImageEditorPage ()
		{
			InitializeComponent ();
		}
	}
}
