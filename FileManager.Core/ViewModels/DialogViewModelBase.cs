/*
 * Base class for Prism dialog view models: derived classes call InvokeRequestClose with result
 * parameters to raise RequestClose, closing is allowed by default, and the lifecycle hooks do
 * nothing unless overridden.
 */
using System;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;

namespace FileManager.Core.ViewModels
{
    public class DialogViewModelBase : BindableBase, IDialogAware, IDestructible
    {
        public event Action<IDialogParameters> RequestClose;

        protected void InvokeRequestClose(IDialogParameters dialogParameters)
        {
            RequestClose?.Invoke(dialogParameters);
        }

        public virtual bool CanCloseDialog()
        {
            return true;
        }

        public void Destroy()
        {

        }

        public virtual void OnDialogClosed()
        {

        }

        public virtual void OnDialogOpened(IDialogParameters parameters)
        {

        }
    }
}
