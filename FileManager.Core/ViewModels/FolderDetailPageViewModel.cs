/*
 * Shows the contents of one folder and reacts to taps on its entries. Initialize reads the folder
 * model passed under "File" and builds the file list and breadcrumb trail from its path. Later
 * reloads go through GetFileList, which reads storage, marks favourites and sorts. Selecting a
 * folder pushes another instance of this page, while files are routed by type to an image editor,
 * a PDF viewer or the platform launcher. Favourite toggling and the sort dialog update the
 * favourite store and the shown list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using FileManager.Core.Enums;
using FileManager.Core.Models;
using FileManager.Core.Utilities;
using FileManager.Entities;
using FileManager.Managers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using NavigationMode = Prism.Navigation.NavigationMode;

namespace FileManager.Core.ViewModels
{
    public class FolderDetailPageViewModel : ViewModelBase
    {
        readonly IStorageUtility _storageUtility;
        readonly IFavoriteManager _favoriteManager;
        readonly IDialogService _dialogService;
        List<string> _breadCrumbs;

        private FileInfoModel _previousSelectedFile;
        /// <summary>
        /// The folder this page lists. Every storage, favourite and breadcrumb lookup uses its
        /// Path, so it must be set before any of those run.
        /// </summary>
        public FileInfoModel PreviousSelectedFile
        {
            get => _previousSelectedFile;
            set => SetProperty(ref _previousSelectedFile, value);
        }

        private ObservableCollection<FileInfoModel> _files;
        public ObservableCollection<FileInfoModel> Files
        {
            get => _files;
            set => SetProperty(ref _files, value);
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        private bool _isFavorite;
        public bool IsFavorite
        {
            get => _isFavorite;
            set => SetProperty(ref _isFavorite, value);
        }

        private FormattedString _breadCrumbsFormattedString;
        public FormattedString BreadCrumbsFormattedString
        {
            get => _breadCrumbsFormattedString;
            set => SetProperty(ref _breadCrumbsFormattedString, value);
        }

        bool _hasNavigationBar;
        public bool HasNavigationBar
        {
            get => _hasNavigationBar;
            set => SetProperty(ref _hasNavigationBar, value);
        }

        public DelegateCommand<FileInfoModel> SelectFileCommand { get; private set; }
        public DelegateCommand RefreshCommand { get; private set; }
        public DelegateCommand<FileInfoModel> FavoriteCommand { get; private set; }
        public DelegateCommand SortCommand { get; private set; }

        public FolderDetailPageViewModel(INavigationService navigationService,
                                         IStorageUtility storageUtility,
                                         IFavoriteManager favoriteManager,
                                         IDialogService dialogService)
                                         : base(navigationService)
        {
            _storageUtility = storageUtility;
            _favoriteManager = favoriteManager;
            _dialogService = dialogService;

            SelectFileCommand = new DelegateCommand<FileInfoModel>(async fileInfo => await OnSelectFile(fileInfo));
            RefreshCommand = new DelegateCommand(OnRefresh);
            FavoriteCommand = new DelegateCommand<FileInfoModel>(fileInfo => OnFavorite(fileInfo));
            SortCommand = new DelegateCommand(() => OnSort());
        }

        #region Methods

        private async Task OnSelectFile(FileInfoModel selectedFile)
        {
            ShowAds();

            // A directory opens a new FolderDetailPage whose Initialize reads this model back
            // under the same "File" key, so each nesting level is its own page on the stack.
            if (selectedFile.IsDirectory == true)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("File", selectedFile);
                await NavigationService.NavigateAsync("FolderDetailPage", parameters);
            }
            else
            {
                var fileType = FileExtensionUtility.GetFileType(selectedFile.Path);
                if (fileType == FileType.Image)
                {
                    // The image editor receives only the path string, which its view model reads
                    // back under "SelectedImage".
                    await NavigationService.NavigateAsync("ImageEditorPage", new NavigationParameters { { "SelectedImage", selectedFile.Path } });
                }
                else if (fileType == FileType.PDF)
                {
                    await NavigationService.NavigateAsync("PdfViewerPage", new NavigationParameters { { "File", selectedFile } });
                }
                else if (fileType != FileType.APK)
                {
                    // Any type other than image, PDF or APK is handed to the platform launcher to
                    // open in another app. No branch matches an APK, so selecting one does
                    // nothing.
                    await Launcher.OpenAsync(new OpenFileRequest
                    {
                        File = new ReadOnlyFile(selectedFile.Path)
                    });
                }
            }
        }

        private void OnRefresh()
        {
            GetFileList(SortType.ByNameAsc);
            // GetFileList runs synchronously, so the flag is cleared only after the new list is in
            // place. A refresh always returns to name-ascending order.
            IsRefreshing = false;
        }

        private void OnFavorite(FileInfoModel fileInfo)
        {
            // Writes to the favourite store first, then flips the model's flag so its bound state
            // matches. Removal goes by path alone.
            if (fileInfo.IsFavorite == false)
            {
                _favoriteManager.Add(new FavoriteFileEntity
                {
                    IsDirectory = fileInfo.IsDirectory,
                    Name = fileInfo.Name,
                    Parent = fileInfo.Parent,
                    Path = fileInfo.Path
                });
            }
            else
            {
                _favoriteManager.Delete(fileInfo.Path);
            }

            fileInfo.IsFavorite = !fileInfo.IsFavorite;
        }

        private void OnSort()
        {
            // The navigation bar is hidden while the sort dialog is open and shown again in the
            // close callback, whatever the result.
            HasNavigationBar = false;
            _dialogService.ShowDialog("SortPopupDialogPage", dialogResult =>
            {
                HasNavigationBar = true;

                var selectedSortType = dialogResult.Parameters.GetValue<SortType?>("SelectedSortType");

                // A close without a chosen sort type gives null, which leaves the current list
                // untouched.
                if (selectedSortType != null)
                {
                    GetFileList(selectedSortType.Value);
                }
            });
        }

        /// <summary>
        /// Flags entries of the current folder that are in the favourite store, matched by full
        /// path, and returns the same list. Favourites whose path is not listed are ignored, and an
        /// empty folder skips the store lookup and returns a new empty list.
        /// </summary>
        private List<FileInfoModel> MarkFavorites(List<FileInfoModel> files)
        {
            if (files.Any() == true)
            {
                var favorites = _favoriteManager.GetFilesByParent(PreviousSelectedFile.Path);

                foreach (var favorite in favorites)
                {
                    var file = files.FirstOrDefault(x => x.Path == favorite.Path);
                    if (file != null)
                    {
                        file.IsFavorite = true;
                    }
                }

                return files;
            }

            return new List<FileInfoModel>();
        }

        private void GetFileList(SortType sortType = SortType.ByNameAsc)
        {
            var files = _storageUtility.GetFileList(PreviousSelectedFile.Path);

            // LINQ ordering is stable, so this name sort sets the tie order for the sorts below.
            // For example, a.txt and b.txt saved in the same instant list as a.txt then b.txt.
            files = files.OrderBy(x => x.Name).ToList();

            files = MarkFavorites(files);

            // A sort type that matches no case leaves the list in the name order set above.
            switch (sortType)
            {
                case SortType.ByNameAsc:
                    files = files.OrderBy(x => x.Name).ToList();
                    break;
                case SortType.ByLastModifiedDateAsc:
                    files = files.OrderBy(x => x.LastModified).ToList();
                    break;
                case SortType.ByNameDesc:
                    files = files.OrderByDescending(x => x.Name).ToList();
                    break;
                case SortType.ByLastModifiedDateDesc:
                    files = files.OrderByDescending(x => x.LastModified).ToList();
                    break;
                case SortType.ByFavorite:
                    // Favourites first, then the rest, each group by name.
                    files = files.OrderByDescending(x => x.IsFavorite).ThenBy(x => x.Name).ToList();
                    break;
            }

            Files = new ObservableCollection<FileInfoModel>(files);
        }

        /// <summary>
        /// Builds the breadcrumb label with a separator span only between neighbouring segments.
        /// For example, Storage, Docs, Work give five spans reading "Storage &gt; Docs &gt; Work",
        /// and an empty list gives an empty FormattedString.
        /// </summary>
        private void GetBreadCrumbs()
        {
            _breadCrumbs = _storageUtility.GetBreadCrumbs(PreviousSelectedFile.Path);

            BreadCrumbsFormattedString = new FormattedString();

            for (int i = 0; i < _breadCrumbs.Count; i++)
            {
                var span = new Span();
                span.Text = _breadCrumbs[i];
                BreadCrumbsFormattedString.Spans.Add(span);

                if (i < _breadCrumbs.Count - 1)
                {
                    BreadCrumbsFormattedString.Spans.Add(new Span { Text = " > " });
                }
            }
        }

        #endregion

        #region Prism Methods

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            HasNavigationBar = true;
            // The folder must be set before GetFileList and GetBreadCrumbs, which both read its
            // Path.
            PreviousSelectedFile = parameters.GetValue<FileInfoModel>("File");
            GetFileList(SortType.ByNameAsc);
            Title = PreviousSelectedFile.Name;
            GetBreadCrumbs();

            // The folder itself is marked favourite if the store holds an entry for its path.
            PreviousSelectedFile.IsFavorite = _favoriteManager.GetFile(PreviousSelectedFile.Path) != null;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // On return from a page pushed above this one, the list is rebuilt from storage, which
            // also resets any sort chosen in the dialog to name ascending.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                GetFileList(SortType.ByNameAsc);
            }
        }

        #endregion
    }
}
