// Stand-in for Prism.Forms' dialog service: a registered dialog view is shown over the current
// page (the page's content and the dialog share an overlay until the dialog closes), its view
// model gets OnDialogOpened, and RequestClose ends it, calling back with the parameters.
using System;
using System.Collections.Generic;
using Prism.Common;
using Prism.Ioc;
using Xamarin.Forms;

namespace Prism.Services.Dialogs
{
    public interface IDialogParameters : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Prism's dialog parameters also offer Keys, TryGetValue and GetValues, which this stub
        /// lacks.
        /// </summary>
        int Count { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);
    }

    public class DialogParameters : ParametersBase, IDialogParameters { }

    /// <summary>
    /// Only Parameters here; Prism's dialog result also carries an Exception.
    /// </summary>
    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }
    }

    public interface IDialogAware
    {
        event Action<IDialogParameters> RequestClose;

        bool CanCloseDialog();

        void OnDialogClosed();

        void OnDialogOpened(IDialogParameters parameters);
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    public static class IDialogServiceExtensions
    {
        public static void ShowDialog(this IDialogService dialogService, string name, Action<IDialogResult> callback) =>
            dialogService.ShowDialog(name, new DialogParameters(), callback);
    }

    public static class DialogLayout
    {
        /// <summary>
        /// Prism's DialogLayout has more attached properties, such as masking and closing on a
        /// background tap; this stub has only the two relative sizes.
        /// </summary>
        public static readonly BindableProperty RelativeWidthRequestProperty =
            BindableProperty.CreateAttached("RelativeWidthRequest", typeof(double?), typeof(DialogLayout), null);

        public static readonly BindableProperty RelativeHeightRequestProperty =
            BindableProperty.CreateAttached("RelativeHeightRequest", typeof(double?), typeof(DialogLayout), null);

        public static double? GetRelativeWidthRequest(BindableObject bindable) => (double?)bindable.GetValue(RelativeWidthRequestProperty);

        public static void SetRelativeWidthRequest(BindableObject bindable, double? value) => bindable.SetValue(RelativeWidthRequestProperty, value);

        public static double? GetRelativeHeightRequest(BindableObject bindable) => (double?)bindable.GetValue(RelativeHeightRequestProperty);

        public static void SetRelativeHeightRequest(BindableObject bindable, double? value) => bindable.SetValue(RelativeHeightRequestProperty, value);
    }

    public class DialogService : IDialogService
    {
        private class DialogResult : IDialogResult
        {
            public IDialogParameters Parameters { get; set; }
        }

        private readonly IContainerProvider _container;

        public DialogService(IContainerProvider container) => _container = container;

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            var view = (View)_container.Resolve(DialogRegistry.GetDialogType(name));
            var dialogAware = (IDialogAware)view.BindingContext;
            var root = Application.Current.MainPage;
            var page = (ContentPage)(root is NavigationPage navigationPage ? navigationPage.CurrentPage : root);
            var content = page.Content;

            // The dialog is centred and sized relative to the page, as DialogLayout asks.
            var overlay = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutFlags(content, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(content, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.All);
            // An unset relative size makes the dialog fill the page in this stub, whereas Prism
            // sizes the dialog to its content.
            AbsoluteLayout.SetLayoutBounds(view, new Rectangle(0.5, 0.5,
                DialogLayout.GetRelativeWidthRequest(view) ?? 1, DialogLayout.GetRelativeHeightRequest(view) ?? 1));

            Action<IDialogParameters> requestClose = null;
            requestClose = result =>
            {
                if (!dialogAware.CanCloseDialog())
                {
                    return;
                }
                dialogAware.RequestClose -= requestClose;
                dialogAware.OnDialogClosed();
                overlay.Children.Clear();
                page.Content = content;
                callback?.Invoke(new DialogResult { Parameters = result });
            };
            dialogAware.RequestClose += requestClose;
            dialogAware.OnDialogOpened(parameters);

            page.Content = null;
            overlay.Children.Add(content);
            // No mask is placed behind the dialog here; Prism adds one by default.
            overlay.Children.Add(view);
            page.Content = overlay;
        }
    }

    internal static class DialogRegistry
    {
        private static readonly Dictionary<string, Type> Dialogs = new Dictionary<string, Type>();

        public static void Register(string name, Type viewType) => Dialogs[name] = viewType;

        public static Type GetDialogType(string name) =>
            Dialogs.TryGetValue(name, out var type) ? type : throw new KeyNotFoundException($"No dialog is registered as '{name}'.");
    }
}

namespace Prism.Behaviors
{
    /// <summary>
    /// Runs Command when the attached view raises EventName, passing the event args through
    /// EventArgsConverter. It takes the view's binding context so the command can be bound.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        /// <summary>
        /// Prism's behavior also has CommandParameter and EventArgsParameterPath, which this stub
        /// lacks.
        /// </summary>
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsConverterProperty =
            BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        private View _view;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public System.Windows.Input.ICommand Command
        {
            get => (System.Windows.Input.ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            _view = bindable;
            // The handler is never removed in this stub; Prism's behavior unhooks it in
            // OnDetachingFrom.
            var eventInfo = bindable.GetType().GetEvent(EventName);
            eventInfo.AddEventHandler(bindable, Delegate.CreateDelegate(eventInfo.EventHandlerType, this,
                GetType().GetMethod(nameof(OnEventRaised), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)));
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = _view.BindingContext;

        private void OnEventRaised(object sender, EventArgs eventArgs)
        {
            var parameter = EventArgsConverter != null
                ? EventArgsConverter.Convert(eventArgs, typeof(object), null, System.Globalization.CultureInfo.CurrentUICulture)
                : eventArgs;
            if (Command?.CanExecute(parameter) == true)
            {
                Command.Execute(parameter);
            }
        }
    }
}
