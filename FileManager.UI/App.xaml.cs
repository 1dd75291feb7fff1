/*
 * Prism application root that wires up the app and opens its first screen. Prism calls
 * RegisterTypes before OnInitialized, so every page, dialog and service is registered before
 * navigation starts. OnInitialized registers the Syncfusion license, preloads an interstitial ad
 * chosen by platform, then opens MainPage. OnStart starts App Center analytics and crash
 * reporting, set to send crash reports without asking the user.
 */
using System;
using Acr.UserDialogs;
using FileManager.Core.Services;
using FileManager.Core.ViewModels;
using FileManager.Managers;
using FileManager.Managers.Abstractions;
using FileManager.Managers.Mappers;
using FileManager.Repositories;
using FileManager.Repositories.Abstractions;
using FileManager.UI.Resources;
using FileManager.UI.Views;
using MarcTron.Plugin;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace FileManager.UI
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Passes a null initializer, so no platform-specific registrations are added to the
        /// container.
        /// </summary>
        public App() : this(null) { }

        public App(IPlatformInitializer initializer) : base(initializer) { }

        protected override async void OnInitialized()
        {
            InitializeComponent();
            // Registered before the first navigation, so pages built afterwards already have the
            // license in place.
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            this.LoadAds();
            // Puts MainPage inside a NavigationPage, so later pages can be pushed onto its stack;
            // both types are registered in RegisterTypes.
            await NavigationService.NavigateAsync("NavigationPage/MainPage");
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<MainPage, MainPageViewModel>();
            containerRegistry.RegisterForNavigation<FolderDetailPage, FolderDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<StorageDetailPage, StorageDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<ImageEditorPage, ImageEditorPageViewModel>();
            containerRegistry.RegisterForNavigation<PdfViewerPage, PdfViewerPageViewModel>();
            containerRegistry.RegisterDialog<SortPopupDialogPage, SortPopupDialogPageViewModel>();

            // Registers the existing shared instance, so every resolve returns that same object.
            containerRegistry.RegisterInstance(UserDialogs.Instance);
            // Singletons: the container creates one instance and reuses it for every resolve.
            containerRegistry.RegisterSingleton<IPermissionsService, PermissionsService>();
            containerRegistry.RegisterSingleton<IServiceMapper, ServiceMapper>();
            containerRegistry.RegisterSingleton<IFavoriteFileRepository, FavoriteFileRepository>();
            containerRegistry.RegisterSingleton<IFavoriteManager, FavoriteManager>();
        }

        private void LoadAds()
        {
            string adId;
            // Only Android gets its own ad unit; every other platform, iOS included, falls to the
            // default id.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    adId = "ca-app-pub-0000000000000000/ANDROID_INTERSTITIAL_UNIT_ID";
                    break;
                default:
                    adId = "ca-app-pub-0000000000000000/DEFAULT_INTERSTITIAL_UNIT_ID";
                    break;
            }

            // Only loads the interstitial; nothing here shows it.
            CrossMTAdmob.Current.LoadInterstitial(adId);
        }

        protected override async void OnStart()
        {
            base.OnStart();
            AppCenter.Start("android=YOUR_APPCENTER_ANDROID_SECRET;", typeof(Analytics), typeof(Crashes));

            // Returning true makes the SDK wait for confirmation, but the callback confirms
            // AlwaysSend at once, so reports go out without a prompt.
            Crashes.ShouldAwaitUserConfirmation = () =>
            {
                Crashes.NotifyUserConfirmation(UserConfirmation.AlwaysSend);
                return true;
            };

            // Accepts every report, so none is filtered out before sending.
            Crashes.ShouldProcessErrorReport = report => true;

            await Analytics.SetEnabledAsync(true);
            await Crashes.SetEnabledAsync(true);

            AppCenter.LogLevel = Microsoft.AppCenter.LogLevel.Verbose;
        }
    }
}
