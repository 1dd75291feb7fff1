// Stand-in for Acr.UserDialogs: alerts and loading text go to standard output, and an alert
// completes as if its OK button was tapped.
using System;
using System.Threading.Tasks;
using Android.App;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null);

        void ShowLoading(string title = null);

        void HideLoading();
    }

    public static class UserDialogs
    {
        private static IUserDialogs _instance;

        public static IUserDialogs Instance =>
            _instance ?? throw new InvalidOperationException("Call UserDialogs.Init(activity) from the first activity.");

        /// <summary>
        /// The activity argument is ignored here, whereas the real Init keeps the activity so it
        /// can show dialogs on it.
        /// </summary>
        public static void Init(Activity activity) => _instance = new UserDialogsImplementation();

        private sealed class UserDialogsImplementation : IUserDialogs
        {
            private string _loading;

            public Task AlertAsync(string message, string title = null, string okText = null)
            {
                Console.WriteLine($"[alert] {(title == null ? "" : title + ": ")}{message} [{okText ?? "OK"}]");
                return Task.CompletedTask;
            }

            public void ShowLoading(string title = null)
            {
                _loading = title ?? string.Empty;
                Console.WriteLine($"[loading] {title}");
            }

            public void HideLoading()
            {
                if (_loading != null)
                {
                    Console.WriteLine($"[loading hidden] {_loading}");
                    _loading = null;
                }
            }
        }
    }
}
