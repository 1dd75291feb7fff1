// Stand-in for Plugin.MtAdmob: no ad is served; it records the loaded interstitial unit and each
// interstitial shown, and the banner view only holds its ad unit id.
using System.Collections.Generic;
using Xamarin.Forms;

namespace MarcTron.Plugin
{
    public interface IMTAdmob
    {
        void LoadInterstitial(string adUnit);

        void ShowInterstitial();
    }

    public static class CrossMTAdmob
    {
        public static IMTAdmob Current { get; } = new MTAdmobImplementation();
    }

    public class MTAdmobImplementation : IMTAdmob
    {
        public string LoadedInterstitialUnit { get; private set; }

        public List<string> ShownInterstitials { get; } = new List<string>();

        public void LoadInterstitial(string adUnit) => LoadedInterstitialUnit = adUnit;

        public void ShowInterstitial()
        {
            if (LoadedInterstitialUnit != null)
            {
                ShownInterstitials.Add(LoadedInterstitialUnit);
            }
        }
    }
}

namespace MarcTron.Plugin.Controls
{
    public class MTAdView : View
    {
        public static readonly BindableProperty AdsIdProperty =
            BindableProperty.Create(nameof(AdsId), typeof(string), typeof(MTAdView));

        public string AdsId
        {
            get => (string)GetValue(AdsIdProperty);
            set => SetValue(AdsIdProperty, value);
        }
    }
}
