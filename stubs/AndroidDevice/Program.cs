// Stand-in for the Android phone: the program that boots the device stand-in, starts the app,
// prints the title of the page on top whenever it changes (alerts print themselves), and runs
// until its standard input closes.
using System;
using System.Threading.Tasks;
using Android.OS;

namespace AndroidDevice
{
    public static class Program
    {
        public static void Main()
        {
            Phone.Launch();
            var input = Task.Run(() => { while (Console.ReadLine() != null) { } });
            string shown = null;
            while (!input.IsCompleted)
            {
                Looper.MainLooper.PollOnce(TimeSpan.FromMilliseconds(100));
                var title = Phone.TopPageTitle();
                if (title != shown)
                {
                    Console.WriteLine($"[page] {title}");
                    shown = title;
                }
            }
        }
    }
}
