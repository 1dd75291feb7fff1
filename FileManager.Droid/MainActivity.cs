/*
 * Hosts the Xamarin.Forms app on Android. OnCreate sets up the current-activity, dialog and Forms
 * plugins, then loads App with AndroidInitializer. AndroidInitializer registers the platform's
 * storage utility and SQLite connection factory in Prism's container. The system's answers to
 * permission requests are passed on to Plugin.Permissions, which lets its pending request tasks
 * finish.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Content.PM;
using Android.OS;
using FileManager.Core.Utilities;
using FileManager.Droid.Database;
using FileManager.Droid.Utilities;
using FileManager.Repositories.Abstractions;
using FileManager.UI;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Prism;
using Prism.Ioc;
using Xamarin.Forms.Platform.Android;

namespace FileManager.Droid
{
    /// <summary>
    /// MainLauncher is false, so this is not the launcher entry. The screen stays portrait, and
    /// size or orientation changes are handled by the activity instead of recreating it.
    /// </summary>
    [Activity(Label = "Fileer", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The plugins are set up before LoadApplication, so they already have this activity
            // when the app first uses them.
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            UserDialogs.Init(this);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            LoadApplication(new App(new AndroidInitializer()));
        }

        /// <summary>
        /// The system's answer to a permission request goes to Plugin.Permissions.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }

    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Singletons: one storage utility and one connection factory serve the whole app.
            containerRegistry.RegisterSingleton<IStorageUtility, StorageUtility>();
            containerRegistry.RegisterSingleton<ISQLiteConnectionFactory, AndroidSqlite>();
        }
    }
}
