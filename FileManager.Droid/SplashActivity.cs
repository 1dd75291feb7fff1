/*
 * Launcher activity, shown with the splash theme, that immediately starts MainActivity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace FileManager.Droid
{
    /// <summary>
    /// NoHistory keeps this activity off the back stack, so pressing Back in MainActivity does not
    /// return to the splash.
    /// </summary>
    [Activity(Label = "Fileer", MainLauncher = true, Theme = "@style/MainTheme.Splash", NoHistory = true, ConfigurationChanges = ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var intent = new Intent(this, typeof(MainActivity));
            StartActivity(intent);
        }
    }
}
