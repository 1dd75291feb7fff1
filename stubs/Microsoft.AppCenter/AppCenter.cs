// Stand-in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes:
// it keeps the started services and enable flags, and TrackError writes the error and its
// properties to standard error instead of sending them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public enum LogLevel
    {
        Verbose,
        Debug,
        Info,
        Warn,
        Error,
        Assert,
        None
    }

    public static class AppCenter
    {
        internal static readonly HashSet<Type> Services = new HashSet<Type>();

        public static LogLevel LogLevel { get; set; } = LogLevel.Assert;

        public static bool Configured { get; private set; }

        /// <summary>
        /// The app secret is ignored here, whereas the real Start uses it to identify the app when
        /// sending data.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Configured = true;
            Services.UnionWith(services);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static bool _enabled = true;

        public static Task SetEnabledAsync(bool enabled)
        {
            _enabled = enabled;
            return Task.CompletedTask;
        }

        public static Task<bool> IsEnabledAsync() => Task.FromResult(_enabled && AppCenter.Services.Contains(typeof(Analytics)));
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public enum UserConfirmation
    {
        DontSend,
        Send,
        AlwaysSend
    }

    public class ErrorReport
    {
        public Exception Exception { get; set; }
    }

    public static class Crashes
    {
        private static bool _enabled = true;

        public static Func<bool> ShouldAwaitUserConfirmation { get; set; }

        public static Func<ErrorReport, bool> ShouldProcessErrorReport { get; set; }

        public static UserConfirmation? Confirmation { get; private set; }

        /// <summary>
        /// This only records the choice; in the real SDK it sends or discards the crash reports
        /// that wait for the user's answer.
        /// </summary>
        public static void NotifyUserConfirmation(UserConfirmation confirmation) => Confirmation = confirmation;

        public static Task SetEnabledAsync(bool enabled)
        {
            _enabled = enabled;
            return Task.CompletedTask;
        }

        public static Task<bool> IsEnabledAsync() => Task.FromResult(_enabled && AppCenter.Services.Contains(typeof(Crashes)));

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var tags = properties == null ? "" : string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
            Console.Error.WriteLine($"[Crashes.TrackError] {exception.GetType().FullName}: {exception.Message} {{{tags}}}");
        }
    }
}
