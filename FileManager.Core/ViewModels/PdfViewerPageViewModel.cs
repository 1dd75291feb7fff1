/*
 * Reads the PDF passed under "File" into an in-memory stream that the view binds to, and shows a
 * loading indicator while it reads. If reading fails, it alerts the user and navigates back. This
 * view model owns the stream and disposes it in Destroy.
 */
using FileManager.Core.Localization;
using FileManager.Core.Models;
using Prism.Navigation;
using System;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace FileManager.Core.ViewModels
{
    public class PdfViewerPageViewModel : ViewModelBase
    {
        private readonly IUserDialogs _userDialogs;
        private Stream _pdfDocumentStream;

        public PdfViewerPageViewModel(INavigationService navigationService, IUserDialogs userDialogs) : base(
            navigationService)
        {
            _userDialogs = userDialogs;
        }

        public Stream PdfDocumentStream
        {
            get { return _pdfDocumentStream; }
            set { SetProperty(ref _pdfDocumentStream, value); }
        }

        public override void Destroy()
        {
            base.Destroy();
            PdfDocumentStream?.Dispose();
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var file = parameters.GetValue<FileInfoModel>("File");

            Title = file.Name;

            try
            {
                _userDialogs.ShowLoading(AppResources.StringOpeningFile);
                
                // Yields before the synchronous ReadAllBytes call so the loading dialog has a
                // chance to appear.
                await Task.Delay(300);

                // The whole file is loaded into memory, so how large a PDF can be opened is
                // limited by available memory.
                var bytes = File.ReadAllBytes(file.Path);

                PdfDocumentStream = new MemoryStream(bytes);
            }
            catch
            {
                // Hides the indicator before the alert so it does not cover it. The finally block
                // then calls HideLoading a second time.
                _userDialogs.HideLoading();
                await _userDialogs.AlertAsync(AppResources.StringCantSelectFile);
                await NavigationService.GoBackAsync();
            }
            finally
            {
                _userDialogs.HideLoading();
            }
        }
    }
}
