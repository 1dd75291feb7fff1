// Stand-in for Prism's MVVM pieces (Prism.Core and Prism.Forms): BindableBase, DelegateCommand,
// ViewModelLocator and the view-to-view-model map.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Services.Dialogs")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Behaviors")]

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public static class ViewModelLocationProvider
    {
        private static readonly Dictionary<string, Type> ViewModels = new Dictionary<string, Type>();
        private static Func<object, Type, object> _factory = (view, type) => Activator.CreateInstance(type);

        public static void Register(string viewTypeName, Type viewModelType) => ViewModels[viewTypeName] = viewModelType;

        public static void SetDefaultViewModelFactory(Func<object, Type, object> factory) => _factory = factory;

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContextCallback)
        {
            // A view whose type was not registered gets no view model in this stub, whereas
            // Prism's provider falls back to its naming convention.
            if (ViewModels.TryGetValue(view.GetType().ToString(), out var viewModelType))
            {
                setDataContextCallback(view, _factory(view, viewModelType));
            }
        }
    }

    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if ((bool?)newValue == true)
                {
                    ViewModelLocationProvider.AutoWireViewModelChanged(bindable, (view, viewModel) => ((BindableObject)view).BindingContext = viewModel);
                }
            });

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);
    }
}

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;

        public DelegateCommand(Action execute) => _execute = execute;

        /// <summary>
        /// CanExecute is always true and this event keeps no handlers here, unlike Prism's
        /// DelegateCommand, which can take a canExecute delegate and raises CanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute();

        public void Execute() => _execute();
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute) => _execute = execute;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute((T)parameter);

        public void Execute(T parameter) => _execute(parameter);
    }
}
