using MarcTron.Plugin;
using Prism.Mvvm;
using Prism.Navigation;

namespace FileManager.Core.ViewModels
{
    /// <summary>
    /// Base for page view models: the page's title, its navigation service and Prism's
    /// navigation hooks, which do nothing unless overridden.
    /// </summary>
    public class ViewModelBase : BindableBase, IInitialize, INavigationAware, IDestructible
    {
        protected INavigationService NavigationService { get; private set; }

        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public ViewModelBase(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        /// <summary>
        /// Shows the interstitial that App loaded; called before each navigation.
        /// </summary>
        protected void ShowAds()
        {
            CrossMTAdmob.Current.ShowInterstitial();
        }

        public virtual void Initialize(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void Destroy()
        {
        }
    }
}
