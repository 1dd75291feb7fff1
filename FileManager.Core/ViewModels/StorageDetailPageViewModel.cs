using FileManager.Core.Models;
using FileManager.Core.Utilities;
using FileManager.Managers;
using Humanizer;
using Prism.Navigation;
using Prism.Services.Dialogs;

namespace FileManager.Core.ViewModels
{
    /// <summary>
    /// A storage volume's page: its used and total size in GB for the ring, and its root folder
    /// listed, sorted, refreshed and opened as on a folder page.
    /// </summary>
    public class StorageDetailPageViewModel : FolderDetailPageViewModel
    {
        readonly IStorageUtility _storageUtility;

        private double _maximumStorage;
        public double MaximumStorage
        {
            get => _maximumStorage;
            set => SetProperty(ref _maximumStorage, value);
        }

        private double _usedStorage;
        public double UsedStorage
        {
            get => _usedStorage;
            set => SetProperty(ref _usedStorage, value);
        }

        public StorageDetailPageViewModel(INavigationService navigationService,
                                          IStorageUtility storageUtility,
                                          IFavoriteManager favoriteManager,
                                          IDialogService dialogService)
                                          : base(navigationService, storageUtility, favoriteManager, dialogService)
        {
            _storageUtility = storageUtility;
        }

        /// <summary>
        /// The "Storage" parameter's root folder becomes the folder page's "File".
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            var storage = parameters.GetValue<StorageInfoModel>("Storage");
            parameters.Add("File", _storageUtility.GetFileInfo(storage.Path));

            base.Initialize(parameters);

            Title = storage.FriendlyName;
            MaximumStorage = storage.TotalSpace.Bytes().Gigabytes;
            UsedStorage = storage.UsedSpace.Bytes().Gigabytes;
        }
    }
}
