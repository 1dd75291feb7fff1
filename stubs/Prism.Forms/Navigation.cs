// Stand-in for Prism.Forms' page navigation: parameters, the navigation-aware interfaces, and a
// navigation service bound to one page. "NavigationPage/X" at the root makes a NavigationPage the
// main page with X in it; a single name pushes onto the current NavigationPage; GoBackAsync pops.
// Every pop of a NavigationPage, including the device's Back, calls OnNavigatedFrom / OnNavigatedTo
// (Back) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Ioc;
using Xamarin.Forms;

namespace Prism.Common
{
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public int Count => _entries.Count;

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(entry => entry.Key == key);

        /// <summary>The first value under the key; default(T) when the key is missing.</summary>
        public T GetValue<T>(string key)
        {
            var entry = _entries.FirstOrDefault(e => e.Key == key);
            return entry.Key == null ? default : (T)entry.Value;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IPageAware
    {
        Page Page { get; set; }
    }
}

namespace Prism.Navigation
{
    public enum NavigationMode
    {
        Back,
        New
    }

    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        int Count { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);
    }

    public class NavigationParameters : ParametersBase, INavigationParameters
    {
        internal NavigationMode Mode { get; set; }
    }

    public static class INavigationParametersExtensions
    {
        public static NavigationMode GetNavigationMode(this INavigationParameters parameters) =>
            ((NavigationParameters)parameters).Mode;
    }

    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware { }

    public interface IDestructible
    {
        void Destroy();
    }

    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }

    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null);

        Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null);
    }

    public class PageNavigationService : INavigationService, IPageAware
    {
        private class NavigationResult : INavigationResult
        {
            public bool Success { get; set; }

            public Exception Exception { get; set; }
        }

        private readonly IContainerProvider _container;

        public PageNavigationService(IContainerProvider container) => _container = container;

        public Page Page { get; set; }

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null)
        {
            var navigationParameters = (NavigationParameters)(parameters ?? new NavigationParameters());
            navigationParameters.Mode = NavigationMode.New;
            try
            {
                var navigationPage = Page?.Parent as NavigationPage;
                var from = navigationPage?.CurrentPage;
                // Empty segments are dropped, so a leading slash changes nothing in this stub; in
                // Prism a leading slash makes the path absolute and replaces the main page.
                foreach (var segment in name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var page = (Page)_container.Resolve(PageNavigationRegistry.GetPageType(segment));
                    if (page is NavigationPage newNavigationPage)
                    {
                        newNavigationPage.Popped += OnPopped;
                        Application.Current.MainPage = navigationPage = newNavigationPage;
                        continue;
                    }
                    Invoke<IInitialize>(page, aware => aware.Initialize(navigationParameters));
                    if (navigationPage == null)
                    {
                        Application.Current.MainPage = page;
                    }
                    else
                    {
                        await navigationPage.PushAsync(page);
                    }
                    Invoke<INavigatedAware>(from, aware => aware.OnNavigatedFrom(navigationParameters));
                    Invoke<INavigatedAware>(page, aware => aware.OnNavigatedTo(navigationParameters));
                    from = page;
                }
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Exception = ex };
            }
        }

        /// <summary>
        /// The parameters argument is ignored here: OnPopped passes a new, empty Back-mode set to
        /// the pages, whereas Prism hands the given parameters to the page navigated back to.
        /// </summary>
        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null)
        {
            if (Page?.Parent is NavigationPage navigationPage && navigationPage.StackDepth > 1)
            {
                await navigationPage.PopAsync();
                return new NavigationResult { Success = true };
            }
            return new NavigationResult { Exception = new InvalidOperationException("There is no page to go back to.") };
        }

        private static void OnPopped(object sender, NavigationEventArgs e)
        {
            var parameters = new NavigationParameters { Mode = NavigationMode.Back };
            Invoke<INavigatedAware>(e.Page, aware => aware.OnNavigatedFrom(parameters));
            Invoke<INavigatedAware>(((NavigationPage)sender).CurrentPage, aware => aware.OnNavigatedTo(parameters));
            Invoke<IDestructible>(e.Page, aware => aware.Destroy());
        }

        /// <summary>Calls the page and then its view model, where they implement T.</summary>
        internal static void Invoke<T>(BindableObject page, Action<T> action) where T : class
        {
            if (page is T pageAware)
            {
                action(pageAware);
            }
            if (page?.BindingContext is T viewModelAware)
            {
                action(viewModelAware);
            }
        }
    }

    internal static class PageNavigationRegistry
    {
        private static readonly Dictionary<string, Type> Pages = new Dictionary<string, Type>();

        public static void Register(string name, Type pageType) => Pages[name] = pageType;

        public static Type GetPageType(string name) =>
            Pages.TryGetValue(name, out var type) ? type : throw new KeyNotFoundException($"No page is registered for navigation as '{name}'.");
    }
}
