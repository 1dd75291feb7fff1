// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android) and for
// Plugin.CurrentActivity. There is no renderer: Forms.Init installs headless platform services
// (runtime platform "Android", phone idiom, main-thread work on the main looper).
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// Both arguments are ignored in this stub; Xamarin.Forms keeps the activity as its context
        /// and sets up its renderers.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new HeadlessPlatformServices();
            // Fixed to Phone here; Xamarin.Forms picks phone or tablet from the screen's smallest
            // width.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        private sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private sealed class HeadlessPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

            public string RuntimePlatform => Device.Android;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => new Handler(Looper.MainLooper).Post(action);

            /// <summary>
            /// Throws in this stub, unlike Xamarin.Forms, which returns a ticker that drives
            /// animations.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException("No animations without a renderer.");

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
                }
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
                throw new NotSupportedException("The device has no network.");

            public IIsolatedStorageFile GetUserStoreForApplication() =>
                throw new NotSupportedException("No isolated storage on the device stand-in.");

            public void OpenUriAction(Uri uri) => throw new NotSupportedException("No browser on the device stand-in.");

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => BeginInvokeOnMainThread(() =>
                {
                    if (!callback())
                    {
                        timer.Dispose();
                    }
                }), null, interval, interval);
            }

            public void QuitApplication() => Instrumentation.Activities.Clear();

            /// <summary>
            /// Always zero in this stub; Xamarin.Forms measures the view's native renderer.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(Size.Zero);
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        private Application _application;

        /// <summary>Makes the app current and starts it, as the activity's resume does.</summary>
        protected void LoadApplication(Application application)
        {
            _application = application;
            Application.SetCurrentApplication(application);
            application.SendStart();
        }

        /// <summary>Back goes to the app's pages first; with none left to pop, the activity closes.</summary>
        public override void OnBackPressed()
        {
            if (_application?.MainPage?.SendBackButtonPressed() != true)
            {
                base.OnBackPressed();
            }
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }

        Context AppContext { get; }

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        private sealed class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity { get; private set; }

            public Context AppContext => Activity?.ApplicationContext ?? Application.Context;

            /// <summary>
            /// Only stores the activity; Plugin.CurrentActivity also registers lifecycle callbacks
            /// so Activity follows whichever activity is resumed later.
            /// </summary>
            public void Init(Activity activity, Bundle bundle) => Activity = activity;
        }
    }
}
