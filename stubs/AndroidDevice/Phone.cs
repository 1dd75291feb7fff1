// Stand-in for the Android phone: it boots the device stand-in on this machine's folders, launches
// the app's activity marked MainLauncher = true, and reports the page on top.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using FileManager.Droid;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace AndroidDevice
{
    public static class Phone
    {
        /// <summary>Boots the device and starts the launcher activity, as a tap on the app's icon does.</summary>
        public static Instrumentation Launch()
        {
            var device = Instrumentation.Boot();
            var launcher = typeof(SplashActivity).Assembly.GetTypes()
                .Single(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            device.StartActivitySync(new Intent(null, launcher));
            return device;
        }

        /// <summary>Runs the main looper until the condition holds; false when the time ran out.</summary>
        public static bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                {
                    return false;
                }
                Looper.MainLooper.PollOnce(TimeSpan.FromMilliseconds(20));
            }
            return true;
        }

        public static Page TopPage()
        {
            var root = Application.Current?.MainPage;
            return root is NavigationPage navigationPage ? navigationPage.CurrentPage : root;
        }

        /// <summary>The page's title, or the first label of its title view, as the action bar shows it.</summary>
        public static string TopPageTitle()
        {
            var page = TopPage();
            if (page == null)
            {
                return null;
            }
            var titleView = NavigationPage.GetTitleView(page) as Layout<View>;
            return titleView?.Children.OfType<Label>().FirstOrDefault()?.Text ?? page.Title;
        }
    }
}
