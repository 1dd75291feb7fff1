using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FileManager.Core.Localization
{
    /// <summary>
    /// {resx:Translate Text=Key} or {resx:Translate Key}: the AppResources string for the key, in
    /// the current UI culture.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return AppResources.ResourceManager.GetString(Text, AppResources.Culture);
        }
    }
}
