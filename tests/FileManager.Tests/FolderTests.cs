/*
 * Tests the folder, storage and favourite features end to end through a launched app. Each test
 * starts its own LaunchedApp in a using block, writes files under its storage, drives view models
 * and views, and asserts what the lists show. Folder and Names read the current folder view model
 * and its file names in display order. Tap runs a view's single tap command, and Sort opens the
 * sort popup and picks a type. After each navigation, Settle or Launch is given the condition the
 * next steps rely on. The last two tests call StorageUtility and FavoriteManager directly, the
 * second over a SQLite store.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using AndroidDevice;
using FileManager.Core.Enums;
using FileManager.Core.Localization;
using FileManager.Core.ViewModels;
using FileManager.Droid.Database;
using FileManager.Droid.Utilities;
using FileManager.Entities;
using FileManager.Managers;
using FileManager.Managers.Mappers;
using FileManager.Repositories;
using FileManager.UI.Views;
using Syncfusion.XForms.ProgressBar;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Xunit;

namespace FileManager.Tests
{
    public class FolderTests
    {
        /// <summary>
        /// A plain cast, so it throws InvalidCastException when the current view model is of
        /// another type; each call therefore also checks that a folder page is on top.
        /// </summary>
        private static FolderDetailPageViewModel Folder(LaunchedApp app) => (FolderDetailPageViewModel)app.ViewModel;

        /// <summary>
        /// Names keep the list's own order, so equality assertions on them check the sort as well
        /// as the contents.
        /// </summary>
        private static string[] Names(LaunchedApp app) => Folder(app).Files.Select(file => file.Name).ToArray();

        private static void Tap(View view)
        {
            // Single requires exactly one tap recognizer on the view; none or several throws.
            var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().Single();
            // Executing the bound command with its CommandParameter does what a tap on the view
            // would.
            tap.Command.Execute(tap.CommandParameter);
        }

        /// <summary>Taps the sort icon, then a sort type in the popup.</summary>
        private static void Sort(LaunchedApp app, SortType choice)
        {
            Folder(app).SortCommand.Execute();
            // The choice is made by setting the popup list's SelectedItem; the Assert.Null after
            // it makes every Sort call also check that a choice closes the popup.
            app.Find<SortPopupDialogPage>().Children.OfType<CollectionView>().Single().SelectedItem = choice;
            Assert.Null(app.Find<SortPopupDialogPage>());
        }

        [Fact]
        public void FolderPageListsAndOpensNestedFoldersAndReloadsOnComingBack()
        {
            using var app = new LaunchedApp().Launch();
            // The "g" pattern shows date and time without seconds, and this stamp has none, so its
            // text is exactly what LastModifiedDisplay is expected to show.
            var stamp = new DateTime(2021, 3, 4, 5, 6, 0);
            File.SetLastWriteTime(app.Write("Download/b.txt"), stamp);
            app.Write("Download/a/x.txt");

            var download = app.OpenPublicFolder(PublicFolder.Download);
            Assert.Equal(new[] { "a", "b.txt" }, Names(app));
            // Files[1] is b.txt, since the listing just asserted is a, b.txt.
            Assert.Equal(stamp.ToString("g"), download.Files[1].LastModifiedDisplay);
            Assert.Equal("Download", download.Title);

            download.SelectFileCommand.Execute(download.Files[0]);
            // Selecting the folder row opens a nested folder page; Settle is given the change the
            // next line relies on, a view model other than download.
            app.Settle(a => a.ViewModel != download);
            var nested = Folder(app);
            Assert.Equal("a", nested.Title);
            // The breadcrumb is found as the Label with formatted text; it joins the storage path,
            // Download and a with " > ".
            Assert.Equal($"{app.Storage} > Download > a", app.Find<Label>(label => label.FormattedText != null).FormattedText.ToString());
            Assert.Equal(new[] { "x.txt" }, Names(app));

            app.Write("Download/a/y.txt");
            // IsRefreshing is set first, as a pull-to-refresh would, so the assertions show that
            // RefreshCommand lists y.txt, written after loading, and clears the flag.
            nested.IsRefreshing = true;
            nested.RefreshCommand.Execute();
            Assert.Equal(new[] { "x.txt", "y.txt" }, Names(app));
            Assert.False(nested.IsRefreshing);

            // c.txt is written while the nested page is on top; Back pops it, the previous
            // folder's view model gets OnNavigatedTo in Back mode, and c.txt must now be listed,
            // so coming back reloads.
            app.Write("Download/c.txt");
            app.Device.SendKeyDownUpSync(Keycode.Back);
            app.Settle(a => a.ViewModel == download);
            Assert.Equal(new[] { "a", "b.txt", "c.txt" }, Names(app));
        }

        [Fact]
        public void StoragePageShowsTheVolumeSizesAndItsRootListing()
        {
            using var app = new LaunchedApp().Launch();
            app.Write("z.txt");
            // Single also asserts that this launch, with no secondary storage, lists exactly one
            // volume.
            var volume = app.Home.StorageList.Single();

            app.Select(app.Home.StorageList, volume);
            app.Settle(a => a.Top is StorageDetailPage);

            var storage = Assert.IsType<StorageDetailPageViewModel>(app.ViewModel);
            var drive = new DriveInfo(app.Storage);
            // Sizes are compared in GiB to one decimal place: a 64 GiB drive gives 68719476736 /
            // 1073741824 = 64.0 for MaximumStorage, and used space is total minus free.
            const double gigabyte = 1024d * 1024 * 1024;
            Assert.Equal("Storage", storage.Title);
            Assert.Equal(drive.TotalSize / gigabyte, storage.MaximumStorage, 1);
            Assert.Equal((drive.TotalSize - drive.TotalFreeSpace) / gigabyte, storage.UsedStorage, 1);
            // The expected names are every file and folder at the storage root in OrderBy's
            // default string order, so the root listing is sorted by name and must include z.txt,
            // written above.
            var expected = Directory.GetFileSystemEntries(app.Storage).Select(Path.GetFileName).OrderBy(name => name);
            Assert.Equal(expected, Names(app));
            Assert.Contains("z.txt", Names(app));
            var ring = app.Find<SfCircularProgressBar>();
            // The progress ring is expected to carry the same numbers: Maximum from MaximumStorage
            // and Progress from UsedStorage.
            Assert.Equal((storage.MaximumStorage, storage.UsedStorage), (ring.Maximum, ring.Progress));
        }

        [Fact]
        public void SortPopupListsEveryTypeInWordsAndHidesTheNavigationBar()
        {
            using var app = new LaunchedApp().Launch();
            app.Write("Download/a.txt");
            app.Write("Download/b.txt");
            var folder = app.OpenPublicFolder(PublicFolder.Download);

            folder.SortCommand.Execute();
            var dialog = app.Find<SortPopupDialogPage>();
            var popup = Assert.IsType<SortPopupDialogPageViewModel>(dialog.BindingContext);
            // While the sort popup is up, the page beneath has no navigation bar; after Cancel the
            // bar must be back.
            Assert.False(NavigationPage.GetHasNavigationBar(app.Top));
            // The popup offers every SortType value, in declaration order.
            Assert.Equal(Enum.GetValues<SortType>(), popup.SortTypes);
            // Each drawn row holds a single Label with the type in words, one row per SortType in
            // the same order.
            var rows = LaunchedApp.DrawRows(dialog.Children.OfType<CollectionView>().Single());
            Assert.Equal(new[] { "By name asc", "By name desc", "By last modified date asc", "By last modified date desc", "By favorite" },
                rows.Select(row => row.Descendants().OfType<Label>().Single().Text));
            // Cancel closes the popup, brings the bar back and leaves the name-ascending order
            // untouched.
            Tap(dialog.Children.OfType<Label>().Single(label => label.Text == AppResources.StringCancel));
            Assert.Null(app.Find<SortPopupDialogPage>());
            Assert.True(NavigationPage.GetHasNavigationBar(app.Top));
            Assert.Equal(new[] { "a.txt", "b.txt" }, Names(app));

            // Choosing ByNameDesc reverses the list and leaves the view model's HasNavigationBar
            // true.
            Sort(app, SortType.ByNameDesc);
            Assert.Equal(new[] { "b.txt", "a.txt" }, Names(app));
            Assert.True(folder.HasNavigationBar);
        }

        [Theory]
        [InlineData(SortType.ByLastModifiedDateAsc, "b c a")]
        [InlineData(SortType.ByLastModifiedDateDesc, "a c b")]
        [InlineData(SortType.ByFavorite, "c a b")]
        public void SortOrders(SortType sortType, string expected)
        {
            using var app = new LaunchedApp().Launch();
            // Write order and dates make the sorts disagree: by date ascending b (2020), c (2021),
            // a (2022); descending a c b; by name a b c, so Files[2] below is c.
            File.SetLastWriteTime(app.Write("Download/b"), new DateTime(2020, 1, 1));
            File.SetLastWriteTime(app.Write("Download/c"), new DateTime(2021, 1, 1));
            File.SetLastWriteTime(app.Write("Download/a"), new DateTime(2022, 1, 1));
            var folder = app.OpenPublicFolder(PublicFolder.Download);
            // Starring c makes ByFavorite put it first, then the rest by name: c a b.
            folder.FavoriteCommand.Execute(folder.Files[2]);

            Sort(app, sortType);

            Assert.Equal(expected, string.Join(" ", Names(app)));
            // A refresh returns to name ascending, so the chosen sort lasts only until the list
            // reloads.
            folder.RefreshCommand.Execute();
            Assert.Equal("a b c", string.Join(" ", Names(app)));
        }

        [Fact]
        public void FavouritesAreStarredListedOnHomeOpenedAndKeptAcrossARestart()
        {
            // Declared outside the first using block so the second launch can reuse the same root
            // and compare with the favourites kept from the first run.
            string root;
            string[] kept;
            using (var app = new LaunchedApp().Launch())
            {
                root = app.Root;
                // Eleven names, f00 to f10.
                var names = Enumerable.Range(0, 11).Select(i => $"f{i:00}").ToArray();
                foreach (var name in names)
                {
                    app.Write($"Download/{name}");
                }
                var folder = app.OpenPublicFolder(PublicFolder.Download);
                foreach (var file in folder.Files)
                {
                    // FavoriteCommand toggles: each call on an unstarred file stars it, and the
                    // second call on f10 below unstars it.
                    folder.FavoriteCommand.Execute(file);
                    Assert.True(file.IsFavorite);
                }
                folder.FavoriteCommand.Execute(folder.Files[10]);
                Assert.False(folder.Files[10].IsFavorite);
                // The first Image in the title view is the star for the open folder itself,
                // PreviousSelectedFile, which tapping stars.
                var star = NavigationPage.GetTitleView(app.Top).Descendants().OfType<Image>().First();
                Tap(star);
                Assert.True(folder.PreviousSelectedFile.IsFavorite);

                app.Device.SendKeyDownUpSync(Keycode.Back);
                app.Settle(a => a.ViewModel is MainPageViewModel home && home.FavoriteFileList.Count == 10);
                // Eleven favourites exist now (f00 to f09 and Download), yet home lists ten,
                // newest first: Download, then f09 down to f01; Take(10).Reverse().Take(9) gives
                // f09 to f01, so the oldest, f00, is not shown.
                kept = new[] { "Download" }.Concat(names.Take(10).Reverse().Take(9)).ToArray();
                Assert.Equal(kept, app.Home.FavoriteFileList.Select(favorite => favorite.Name));
                Assert.True(app.Home.IsFavoriteVisible);

                // Opening the Download favourite shows the folder with its star set and f00 to f09
                // starred; tapping the star then unstars the folder.
                app.Select(app.Home.FavoriteFileList, app.Home.FavoriteFileList[0]);
                app.Settle(a => a.Top is FolderDetailPage);
                folder = Folder(app);
                Assert.Equal("Download", folder.Title);
                Assert.True(folder.PreviousSelectedFile.IsFavorite);
                Assert.Equal(names.Take(10), folder.Files.Where(file => file.IsFavorite).Select(file => file.Name));
                Tap(NavigationPage.GetTitleView(app.Top).Descendants().OfType<Image>().First());
                Assert.False(folder.PreviousSelectedFile.IsFavorite);
            }

            // Relaunching on the same root reads the stored favourites; Launch is given the
            // condition that the home favourites are loaded.
            using var relaunched = new LaunchedApp(root: root).Launch(a => a.ViewModel is MainPageViewModel home && home.FavoriteFileList != null);
            // With Download unstarred, the ten left are f09 to f01 and then f00, so the stars
            // survived the restart.
            Assert.Equal(kept.Skip(1).Append("f00"), relaunched.Home.FavoriteFileList.Select(favorite => favorite.Name));

            // A favourite whose file is gone no longer resolves: tapping it opens nothing.
            File.Delete(Path.Combine(relaunched.Storage, "Download", "f00"));
            var home = relaunched.Top;
            relaunched.Select(relaunched.Home.FavoriteFileList, relaunched.Home.FavoriteFileList.Last());
            // With a condition that never holds, this call lasts its whole 300 ms before the
            // checks that the top page is unchanged and the selection was cleared.
            Phone.RunUntil(() => false, TimeSpan.FromMilliseconds(300));
            Assert.Same(home, relaunched.Top);
            Assert.Null(relaunched.Home.SelectedFavoriteFile);
        }

        [Fact]
        public void BreadCrumbsStartWithTheVolumeOfThePath()
        {
            // A fresh temp root with the secondary volume as a folder inside it, so crumbs for
            // both volumes can be checked.
            var root = Directory.CreateTempSubdirectory("fileer").FullName;
            var card = Path.Combine(root, "card");
            using var app = new LaunchedApp(root: root, secondary: card).Launch();
            var storage = new StorageUtility();

            // A path under a volume starts with that volume's whole path as one crumb; the empty
            // segments from the double and trailing slashes are dropped.
            Assert.Equal(new[] { app.Storage, "Download", "a" }, storage.GetBreadCrumbs($"{app.Storage}/Download//a/"));
            Assert.Equal(new[] { app.Storage }, storage.GetBreadCrumbs(app.Storage));
            Assert.Equal(new[] { card, "b" }, storage.GetBreadCrumbs($"{card}/b"));
            // A path on no volume is split on '/', so its leading slash gives an empty first
            // crumb.
            Assert.Equal(new[] { "", "elsewhere", "c" }, storage.GetBreadCrumbs("/elsewhere/c"));
        }

        [Fact]
        public void FavouriteStoreKeepsOneRecordPerPathAndListsNewestFirst()
        {
            using var app = new LaunchedApp().Launch();
            // The store is built directly over a new SQLite connection rather than through a view
            // model; the file check at the end shows it writes FileManager.db3 under the app's
            // root.
            var store = new FavoriteManager(new ServiceMapper(), new FavoriteFileRepository(new AndroidSqlite()));
            FavoriteFileEntity Favorite(string path) => new FavoriteFileEntity { Path = path, Name = Path.GetFileName(path), Parent = Path.GetDirectoryName(path) };

            // Adding /v/a a second time keeps one record and does not move it: the newest-first
            // list is c, b, a, not a, c, b.
            store.Add(Favorite("/v/a"));
            store.Add(Favorite("/v/a/b"));
            store.Add(Favorite("/v/a/b/c"));
            store.Add(Favorite("/v/a"));
            Assert.Equal(new[] { "/v/a/b/c", "/v/a/b", "/v/a" }, store.GetAllFiles().Select(favorite => favorite.Path));
            Assert.Equal("b", store.GetFile("/v/a/b").Name);
            Assert.Null(store.GetFile("/v/none"));

            // Only direct children match: /v/a/b/c has parent /v/a/b, so it is not listed under
            // /v/a.
            Assert.Equal(new[] { "/v/a/b" }, store.GetFilesByParent("/v/a").Select(favorite => favorite.Path));

            // Deleting a path with no record does nothing and does not throw.
            store.Delete("/v/none");
            store.Delete("/v/a/b");
            Assert.Equal(new[] { "/v/a/b/c", "/v/a" }, store.GetAllFiles().Select(favorite => favorite.Path));
            Assert.True(File.Exists(Path.Combine(app.Root, "home", "Documents", "FileManager.db3")));
        }
    }
}
