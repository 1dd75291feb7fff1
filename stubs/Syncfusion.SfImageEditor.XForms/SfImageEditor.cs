// Stand-in for Syncfusion's SfImageEditor: it holds the image source, and Save writes the image
// to a new file beside the original, then raises ImageSaved with that file's location.
using System;
using System.IO;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.SfImageEditor.XForms
{
    public class ImageSavedEventArgs : EventArgs
    {
        public string Location { get; set; }
    }

    public class SfImageEditor : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(SfImageEditor));

        public SfImageEditor() => SyncfusionLicenseProvider.ValidateLicense(nameof(SfImageEditor));

        public event EventHandler<ImageSavedEventArgs> ImageSaved;

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public void Save()
        {
            var source = ((FileImageSource)Source).File;
            var name = Path.GetFileNameWithoutExtension(source);
            var location = Path.Combine(Path.GetDirectoryName(source), $"{name}_{DateTime.Now:yyyyMMddHHmmssfff}{Path.GetExtension(source)}");
            File.Copy(source, location);
            ImageSaved?.Invoke(this, new ImageSavedEventArgs { Location = location });
        }
    }
}
