/*
 * Drives the home page: on first arrival it checks storage permission, shows a disclaimer if it is
 * missing, asks for it, then fills the storage list and the public folder list. On every arrival
 * it reloads up to ten favorites. Each of the three commands reads its bound selection property,
 * shows ads, navigates to a page chosen by the selected item, and then clears the selection. The
 * view must set a selection property before it runs the matching command, because that property is
 * the only input the command reads.
 */
using FileManager.Core.Enums;
using FileManager.Core.Localization;
using FileManager.Core.Models;
using FileManager.Core.Services;
using FileManager.Core.Utilities;
using FileManager.Entities;
using FileManager.Managers;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Prism.Services.Dialogs;
using Microsoft.AppCenter.Crashes;
using System.Collections.ObjectModel;
using System.Linq;
using Plugin.Permissions.Abstractions;
using Acr.UserDialogs;
using NavigationMode = Prism.Navigation.NavigationMode;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace FileManager.Core.ViewModels
{
    public class MainPageViewModel : ViewModelBase
    {
        private readonly IPermissionsService _permissionsService;
        private readonly IStorageUtility _storageUtility;
        private readonly IFavoriteManager _favoriteManager;
        private readonly IUserDialogs _userDialogs;
        private ObservableCollection<PublicFolder> _publicFolders;
        private ObservableCollection<StorageInfoModel> _storageList;
        private ObservableCollection<FavoriteFileEntity> _favoriteFileList;
        private bool _isFavoriteVisible;
        /// <summary>
        /// Nullable so that null can mean no folder is selected; otherwise it holds a PublicFolder
        /// enum value.
        /// </summary>
        private PublicFolder? _selectedPublicFolder;
        private StorageInfoModel _selectedStorage;
        private FavoriteFileEntity _selectedFavoriteFile;

        public MainPageViewModel(INavigationService navigationService,
            IPermissionsService permissionsService,
            IStorageUtility storageUtility,
            IUserDialogs userDialogs,
            IFavoriteManager favoriteManager) : base(navigationService)
        {
            _permissionsService = permissionsService;
            _storageUtility = storageUtility;
            _favoriteManager = favoriteManager;
            _userDialogs = userDialogs;
            Title = AppResources.StringHome;

            // The async lambdas make each command fire-and-forget, so Execute returns before the
            // navigation finishes.
            SelectStorageCommand = new DelegateCommand(async () => await OnSelectStorage());
            SelectPublicFolderCommand = new DelegateCommand(async () => await OnSelectPublicFolder());
            SelectFavoriteCommand = new DelegateCommand(async () => await OnSelectFavorite());
        }

        #region — Public Properties —

        public ObservableCollection<PublicFolder> PublicFolders
        {
            get { return _publicFolders; }
            set { SetProperty(ref _publicFolders, value); }
        }

        public ObservableCollection<StorageInfoModel> StorageList
        {
            get { return _storageList; }
            set { SetProperty(ref _storageList, value); }
        }

        public ObservableCollection<FavoriteFileEntity> FavoriteFileList
        {
            get { return _favoriteFileList; }
            set { SetProperty(ref _favoriteFileList, value); }
        }

        public bool IsFavoriteVisible
        {
            get { return _isFavoriteVisible; }
            set { SetProperty(ref _isFavoriteVisible, value); }
        }

        public PublicFolder? SelectedPublicFolder
        {
            get { return _selectedPublicFolder; }
            set { SetProperty(ref _selectedPublicFolder, value); }
        }

        public StorageInfoModel SelectedStorage
        {
            get { return _selectedStorage; }
            set { SetProperty(ref _selectedStorage, value); }
        }

        public FavoriteFileEntity SelectedFavoriteFile
        {
            get { return _selectedFavoriteFile; }
            set { SetProperty(ref _selectedFavoriteFile, value); }
        }

        public DelegateCommand SelectStorageCommand { get; private set; }
        public DelegateCommand SelectPublicFolderCommand { get; private set; }
        public DelegateCommand SelectFavoriteCommand { get; private set; }

        #endregion

        #region — Command Methods —

        private async Task OnSelectStorage()
        {
            // With no storage selected there is nothing to open.
            if (SelectedStorage == null)
                return;

            ShowAds();
            // The whole StorageInfoModel is passed, and the receiving page must look it up under
            // the key "Storage".
            var navParams = new NavigationParameters
            {
                { "Storage", SelectedStorage },
            };

            await NavigationService.NavigateAsync("StorageDetailPage", navParams);

            // The selection is cleared only after navigation completes. SetProperty raises a
            // change only when the value differs, so without this reset, picking the same storage
            // again would not raise a change.
            SelectedStorage = null;
        }

        private async Task OnSelectPublicFolder()
        {
            if (SelectedPublicFolder == null)
                return;

            // Maps the enum value to a directory model, which may be null. In that case nothing
            // opens, but the selection is still cleared below.
            var file = _storageUtility.GetExternalStorageDirectory(SelectedPublicFolder.Value);

            // Ads are shown before the null check, so they appear even when the folder cannot be
            // opened.
            ShowAds();
            if (file != null)
            {
                var navParams = new NavigationParameters
                {
                    { "File", file }
                };

                await NavigationService.NavigateAsync("FolderDetailPage", navParams);
            }

            SelectedPublicFolder = null;
        }

        private async Task OnSelectFavorite()
        {
            if (SelectedFavoriteFile == null) return;

            ShowAds();
            // The favorite stores only a path, so its file info is looked up again here. A null
            // result means nothing opens.
            var file = _storageUtility.GetFileInfo(SelectedFavoriteFile.Path);

            if (file != null)
            {
                // Directories go to the folder page. Files are dispatched by extension: images go
                // to the editor, PDFs go to the viewer, APKs are skipped, and everything else goes
                // to the OS.
                if (file.IsDirectory)
                {
                    var navParams = new NavigationParameters
                    {
                        { "File", file }
                    };

                    await NavigationService.NavigateAsync("FolderDetailPage", navParams);
                }
                else
                {
                    var fileType = FileExtensionUtility.GetFileType(file.Path);

                    if (fileType == FileType.Image)
                    {
                        // The image editor receives only the path string under "SelectedImage",
                        // not the FileInfoModel the other pages get.
                        await NavigationService.NavigateAsync("ImageEditorPage",
                            new NavigationParameters
                            {
                                { "SelectedImage", file.Path }
                            });
                    }
                    else if (fileType == FileType.PDF)
                    {
                        await NavigationService.NavigateAsync("PdfViewerPage",
                            new NavigationParameters
                            {
                                { "File", file }
                            });
                    }
                    else if (fileType != FileType.APK)
                    {
                        // Xamarin.Essentials hands the file to the platform, which opens it with
                        // an external app.
                        await Launcher.OpenAsync(new OpenFileRequest
                        {
                            File = new ReadOnlyFile(file.Path)
                        });
                    }
                }
            }

            SelectedFavoriteFile = null;
        }

        #endregion

        #region — Private Methods —

        private async Task GetFavoriteList()
        {
            // Without storage permission the list and its visibility flag keep their previous
            // values, which are null and false before the first successful load.
            var result = await _permissionsService.CheckPermissions(Permission.Storage);
            if (result[Permission.Storage] == PermissionStatus.Granted)
            {
                // Caps the list at the first ten entries in whatever order the manager returns
                // them.
                var favoriteListQuery = _favoriteManager.GetAllFiles().Take(10);

                FavoriteFileList = new ObservableCollection<FavoriteFileEntity>(favoriteListQuery);

                // Hides the favorites section when there are no favorites.
                IsFavoriteVisible = FavoriteFileList.Any();
            }
        }

        private async Task GetStorageList()
        {
            var result = await _permissionsService.CheckPermissions(Permission.Storage);
            if (result[Permission.Storage] == PermissionStatus.Granted)
            {
                try
                {
                    // A failure here is reported to App Center with the method and view model
                    // names as attributes. StorageList then keeps its previous value, but
                    // PublicFolders is still filled below.
                    var internalStorageInfoList = _storageUtility.GetStorageList();

                    StorageList = new ObservableCollection<StorageInfoModel>(internalStorageInfoList);
                }
                catch (Exception ex)
                {
                    var attributes = new Dictionary<string, string>
                    {
                        { "Method", "GetStorageList" },
                        { "ViewModel", nameof(MainPageViewModel) }
                    };

                    Crashes.TrackError(ex, attributes);
                }

                // Lists every PublicFolder enum value in declaration order, so this list does not
                // depend on what the device reports.
                PublicFolders = new ObservableCollection<PublicFolder>(Enum.GetValues(typeof(PublicFolder))
                    .Cast<PublicFolder>());
            }
        }

        #endregion

        /// <summary>
        /// Uses async void because the Prism override returns void; the awaits inside still run one
        /// after another.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The permission flow and the storage load run only on a fresh navigation to this
            // page, not on returning to it.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                var result = await _permissionsService.CheckPermissions(Permission.Storage);
                if (result[Permission.Storage] != PermissionStatus.Granted)
                {
                    await _userDialogs.AlertAsync(
                        AppResources.StringPermissionDisclaimerMessage,
                        AppResources.StringPermissionDisclaimerTitle,
                        AppResources.StringOk);
                }

                // Permission is requested whether or not it is already granted; the disclaimer
                // above appears first only when it is not.
                await _permissionsService.AskPermissions(Permission.Storage);

                await GetStorageList();
            }

            // Runs on every arrival, including going back, so favorites added or removed elsewhere
            // show up on return.
            await GetFavoriteList();
        }
    }
}
