/*
 * Shows an image for editing and, once it is saved, reports the save location and returns to the
 * previous page. The image path arrives under "SelectedImage" on navigation and is exposed through
 * Image, and the view raises ImageSavedCommand with the saved file's location.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using FileManager.Core.Localization;

namespace FileManager.Core.ViewModels
{
    public class ImageEditorPageViewModel : ViewModelBase
    {
        readonly IUserDialogs _userDialogs;

        string _image;
        public string Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        public DelegateCommand<string> ImageSavedCommand { get; private set; }

        public ImageEditorPageViewModel(INavigationService navigationService, IUserDialogs userDialogs)
            : base(navigationService)
        {
            _userDialogs = userDialogs;

            Title = AppResources.StringImageEditor;

            ImageSavedCommand = new DelegateCommand<string>(async location => await OnImageSaved(location));
        }

        #region Methods

        async Task OnImageSaved(string location)
        {
            ShowAds();
            // The location goes on its own line of the alert. The await keeps the page open until
            // the alert is dismissed, and going back then makes FolderDetailPageViewModel reload
            // its list when it was the previous page.
            await _userDialogs.AlertAsync(string.Format(AppResources.StringImageSaved, Environment.NewLine + location));
            await NavigationService.GoBackAsync();
        }

        #endregion

        #region Prism Methods

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            Image = parameters.GetValue<string>("SelectedImage");
        }

        #endregion
    }
}
