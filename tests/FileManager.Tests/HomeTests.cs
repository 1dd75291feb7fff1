/*
 * Tests the home page of a freshly launched app. The cases are the permission disclaimer and a
 * denied permission, the volume list with used and total sizes, and a failing volume lookup.
 * Further tests cover the public folder list with its icons and the start-up of ads, analytics and
 * crash reporting. LaunchedApp options (permissionAnswer, secondary, hiddenApiPolicy) set each
 * case up. The tests read state through app.Home, the app's written output through app.Output and
 * app.Errors, and drawn list rows through DrawRows.
 */
using System;
using System.IO;
using System.Linq;
using AndroidDevice;
using FileManager.Core.Enums;
using FileManager.Core.Localization;
using FileManager.Core.ViewModels;
using FileManager.UI.Views;
using MarcTron.Plugin;
using MarcTron.Plugin.Controls;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xunit;

namespace FileManager.Tests
{
    public class HomeTests
    {
        [Fact]
        public void FirstLaunchShowsTheDisclaimerThenAsksAndLoadsTheStorage()
        {
            using var app = new LaunchedApp().Launch();

            // Alerts appear in Output as "[alert] title: message [button]"; after the disclaimer,
            // the primary volume is the single storage entry.
            Assert.Contains($"[alert] {AppResources.StringPermissionDisclaimerTitle}: {AppResources.StringPermissionDisclaimerMessage} [{AppResources.StringOk}]", app.Output);
            Assert.Equal(app.Storage, Assert.Single(app.Home.StorageList).Path);
        }

        [Fact]
        public void RefusedPermissionShowsNoStorageAndTheDeniedText()
        {
            // Launch is given the alert as its condition; the RunUntil with a condition that never
            // holds then runs a further 300 ms so the denial is handled before the asserts.
            using var app = new LaunchedApp(permissionAnswer: "deny").Launch(a => a.Output.Contains("[alert]"));
            Phone.RunUntil(() => false, TimeSpan.FromMilliseconds(300));

            // On denial none of the three home lists is loaded; the storage list is found as the
            // CollectionView with no items but an EmptyView, whose single Label shows the denied
            // text.
            Assert.Null(app.Home.StorageList);
            Assert.Null(app.Home.PublicFolders);
            Assert.Null(app.Home.FavoriteFileList);
            var storages = app.Find<CollectionView>(view => view.ItemsSource == null && view.EmptyView != null);
            Assert.Equal(AppResources.StringStoragePermissionDenied, ((View)storages.EmptyView).Descendants().OfType<Label>().Single().Text);
        }

        [Fact]
        public void HomeListsEachVolumeWithItsUsedAndTotalSize()
        {
            var sdCard = Directory.CreateTempSubdirectory("sdcard").FullName;
            using var app = new LaunchedApp(secondary: sdCard).Launch();

            var storages = app.Home.StorageList;
            // The primary volume comes first, then the secondary one.
            Assert.Equal(new[] { app.Storage, sdCard }, storages.Select(s => s.Path));
            var sd = storages[1];
            Assert.Equal("mounted", sd.State);
            // Used space is total minus free.
            Assert.True(sd.TotalSpace > 0 && sd.UsedSpace == sd.TotalSpace - sd.FreeSpace);

            var card = LaunchedApp.DrawRows(app.Find<CollectionView>(view => view.ItemsSource == storages))[1];
            var labels = card.Descendants().OfType<Label>().ToList();
            Assert.Equal(sd.FriendlyName, labels[0].Text);
            // Bytes to GiB with two decimals: 32212254720 / 1073741824 gives "30.00 GB"; the
            // second label's spans must join to "used / total".
            string Gb(long bytes) => $"{bytes / 1024d / 1024 / 1024:0.00} GB";
            Assert.Equal($"{Gb(sd.UsedSpace)} / {Gb(sd.TotalSpace)}", string.Concat(labels[1].FormattedText.Spans.Select(s => s.Text)));
        }

        [Fact]
        public void FailingVolumeLookupIsReportedAndFoldersStillShow()
        {
            // With this launch option the volume lookup fails: StorageList stays null, the failure
            // reaches Crashes.TrackError as a StorageException tagged with method and view model,
            // and the public folders load anyway.
            using var app = new LaunchedApp(hiddenApiPolicy: "3").Launch();

            Assert.Null(app.Home.StorageList);
            Assert.Contains("[Crashes.TrackError] FileManager.Core.Exceptions.StorageException: getVolumePaths {Method=GetStorageList, ViewModel=MainPageViewModel}", app.Errors);
            Assert.Equal(7, app.Home.PublicFolders.Count);
        }

        [Fact]
        public void PublicFoldersListInOrderWithIconsAndOpenTheirFolder()
        {
            using var app = new LaunchedApp().Launch();
            app.Write("Download/report.txt");

            Assert.Equal(Enum.GetValues(typeof(PublicFolder)).Cast<PublicFolder>(), app.Home.PublicFolders);
            var rows = LaunchedApp.DrawRows(app.Find<CollectionView>(list => list.ItemsSource == app.Home.PublicFolders));
            // Icon file names come from the enum name in lower case: Download gives
            // icon_download.png.
            Assert.Equal(app.Home.PublicFolders.Select(folder => $"icon_{folder.ToString().ToLowerInvariant()}.png"),
                rows.Select(row => ((FileImageSource)row.Descendants().OfType<Image>().Single().Source).File));

            var folder = app.OpenPublicFolder(PublicFolder.Download);
            // Opening a public folder makes PreviousSelectedFile that folder on the primary volume
            // and lists its files.
            Assert.Equal(Path.Combine(app.Storage, "Download"), folder.PreviousSelectedFile.Path);
            Assert.Equal("report.txt", Assert.Single(folder.Files).Name);
        }

        [Fact]
        public void AdsAndCrashReportsStartWithTheApp()
        {
            using var app = new LaunchedApp().Launch();
            var ads = (MTAdmobImplementation)CrossMTAdmob.Current;
            // Counted before opening a folder so the check below is relative to any interstitials
            // already shown.
            var shown = ads.ShownInterstitials.Count;

            // Start-up loads the interstitial unit, configures App Center with Analytics and
            // Crashes enabled, and shows the banner with its configured id.
            Assert.Equal("ca-app-pub-0000000000000000/ANDROID_INTERSTITIAL_UNIT_ID", ads.LoadedInterstitialUnit);
            Assert.True(AppCenter.Configured && Analytics.IsEnabledAsync().Result && Crashes.IsEnabledAsync().Result);
            Assert.Equal("YOUR_ADMOB_AD_UNIT_ID", app.Find<MTAdView>().AdsId);

            app.OpenPublicFolder(PublicFolder.Music);

            // Opening a folder shows exactly one more interstitial, and the banner keeps the same
            // id.
            Assert.Equal(shown + 1, ads.ShownInterstitials.Count);
            Assert.Equal("YOUR_ADMOB_AD_UNIT_ID", app.Find<MTAdView>().AdsId);
        }
    }
}
