// Stand-in for Prism's container abstractions and PrismApplicationBase: the platform initializer
// registers first, then the app's RegisterTypes, then OnInitialized runs. Each view model is
// resolved with a navigation service bound to its own page.
using System;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type, params (Type Type, object Instance)[] overrides);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry Register(Type from, Type to);

        IContainerRegistry RegisterSingleton(Type from, Type to);

        IContainerRegistry RegisterInstance(Type type, object instance);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry { }

    public static class ContainerExtensions
    {
        public static T Resolve<T>(this IContainerProvider container) => (T)container.Resolve(typeof(T));

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.Register(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance) =>
            registry.RegisterInstance(typeof(T), instance);

        /// <summary>Registers the page under its type name.</summary>
        public static void RegisterForNavigation<TView>(this IContainerRegistry registry) where TView : Page =>
            PageNavigationRegistry.Register(typeof(TView).Name, typeof(TView));

        /// <summary>Registers the page under its type name, with the view model that autowiring gives it.</summary>
        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry) where TView : Page
        {
            registry.RegisterForNavigation<TView>();
            ViewModelLocationProvider.Register(typeof(TView).ToString(), typeof(TViewModel));
        }

        /// <summary>
        /// Prism's RegisterDialog also takes an optional name, defaulting to the view's type name;
        /// here the type name is always used.
        /// </summary>
        public static void RegisterDialog<TView, TViewModel>(this IContainerRegistry registry) where TView : View
        {
            DialogRegistry.Register(typeof(TView).Name, typeof(TView));
            ViewModelLocationProvider.Register(typeof(TView).ToString(), typeof(TViewModel));
        }
    }
}

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        private readonly IPlatformInitializer _platformInitializer;

        protected PrismApplicationBase(IPlatformInitializer platformInitializer)
        {
            _platformInitializer = platformInitializer;
            InitializeInternal();
        }

        public IContainerProvider Container { get; private set; }

        protected INavigationService NavigationService { get; set; }

        private void InitializeInternal()
        {
            var container = CreateContainerExtension();
            Container = container;
            ViewModelLocationProvider.SetDefaultViewModelFactory((view, type) =>
            {
                if (!(view is Page page))
                {
                    return container.Resolve(type);
                }
                var navigationService = container.Resolve<INavigationService>();
                ((IPageAware)navigationService).Page = page;
                return container.Resolve(type, (typeof(INavigationService), navigationService));
            });
            // Only these three services are registered here; Prism also registers others, such as
            // the page dialog service and event aggregator.
            container.RegisterInstance<IContainerProvider>(container);
            container.Register<INavigationService, PageNavigationService>();
            container.RegisterSingleton<IDialogService, DialogService>();
            _platformInitializer?.RegisterTypes(container);
            RegisterTypes(container);
            NavigationService = container.Resolve<INavigationService>();
            OnInitialized();
        }

        protected abstract IContainerExtension CreateContainerExtension();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
