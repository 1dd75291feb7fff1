using System;
using FileManager.UI.Resources;
using MarcTron.Plugin;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism;
using Prism.DryIoc;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace FileManager.UI
{
    public partial class App : PrismApplication
    {
        public App() : this(null) { }

        public App(IPlatformInitializer initializer) : base(initializer) { }

        protected override async void OnInitialized()
        {
            InitializeComponent();
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            this.LoadAds();
            await NavigationService.NavigateAsync("NavigationPage/MainPage");
        }

        private void LoadAds()
        {
            string adId;
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    adId = "ca-app-pub-0000000000000000/ANDROID_INTERSTITIAL_UNIT_ID";
                    break;
                default:
                    adId = "ca-app-pub-0000000000000000/DEFAULT_INTERSTITIAL_UNIT_ID";
                    break;
            }

            CrossMTAdmob.Current.LoadInterstitial(adId);
        }

        protected override async void OnStart()
        {
            base.OnStart();
            AppCenter.Start("android=YOUR_APPCENTER_ANDROID_SECRET;", typeof(Analytics), typeof(Crashes));

            Crashes.ShouldAwaitUserConfirmation = () =>
            {
                Crashes.NotifyUserConfirmation(UserConfirmation.AlwaysSend);
                return true;
            };

            Crashes.ShouldProcessErrorReport = report => true;

            await Analytics.SetEnabledAsync(true);
            await Crashes.SetEnabledAsync(true);

            AppCenter.LogLevel = Microsoft.AppCenter.LogLevel.Verbose;
        }
    }
}
