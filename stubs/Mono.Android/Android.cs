// Stand-in for Xamarin.Android's Android.* surface that the app calls: activities and intents,
// the main looper, the storage volumes and public folders, runtime permissions and resource ids.
// The phone itself is this machine: volumes are folders named by the settings EXTERNAL_STORAGE
// (primary) and SECONDARY_STORAGE (':'-separated); PERMISSION_ANSWER=deny makes the user refuse
// permission requests; HIDDEN_API_POLICY=3 blocks hidden platform methods.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) => Name = name;

        public string Name { get; }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// On a phone this rewrites library resource ids to the app's; here every id already comes
        /// from the app's one Resource class, so there is nothing to rewrite.
        /// </summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object { }

    /// <summary>The main thread's message queue; the device program pumps it.</summary>
    public sealed class Looper
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        private Looper(Thread thread) => _thread = thread;

        public static Looper MainLooper { get; private set; }

        public bool IsCurrentThread => Thread.CurrentThread == _thread;

        /// <summary>Makes the calling thread the main thread, with its synchronization context.</summary>
        public static void PrepareMainLooper()
        {
            MainLooper = new Looper(Thread.CurrentThread);
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(MainLooper));
        }

        /// <summary>Runs the next queued message, waiting up to timeout; false when none came.</summary>
        public bool PollOnce(TimeSpan timeout)
        {
            if (!_queue.TryTake(out var message, timeout))
            {
                return false;
            }
            message();
            return true;
        }

        internal void Enqueue(Action message) => _queue.Add(message);

        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            private readonly Looper _looper;

            public LooperSynchronizationContext(Looper looper) => _looper = looper;

            public override void Post(SendOrPostCallback d, object state) => _looper.Enqueue(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    _looper.Enqueue(() => { d(state); done.Set(); });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        private readonly Looper _looper;

        public Handler(Looper looper) => _looper = looper;

        public bool Post(Action action)
        {
            _looper.Enqueue(action);
            return true;
        }
    }

    public static class Environment
    {
        public const string DirectoryAlarms = "Alarms";
        public const string DirectoryDocuments = "Documents";
        public const string DirectoryDownloads = "Download";
        public const string DirectoryMovies = "Movies";
        public const string DirectoryMusic = "Music";
        public const string DirectoryPictures = "Pictures";
        public const string DirectoryRingtones = "Ringtones";

        internal static readonly string[] PublicDirectories =
        {
            DirectoryAlarms, DirectoryDocuments, DirectoryDownloads, DirectoryMovies, DirectoryMusic, DirectoryPictures, DirectoryRingtones
        };

        /// <summary>The primary volume first, then the secondary ones.</summary>
        internal static string[] VolumePaths()
        {
            var secondary = System.Environment.GetEnvironmentVariable("SECONDARY_STORAGE") ?? string.Empty;
            return new[] { System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE") }
                .Concat(secondary.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(path => !string.IsNullOrEmpty(path))
                .Select(path => new Java.IO.File(path).Path)
                .ToArray();
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(VolumePaths().First(), type);
        }

        /// <summary>"mounted" for a path on a volume whose folder exists, else "unknown".</summary>
        public static string GetExternalStorageState(Java.IO.File path)
        {
            var volume = VolumePaths().FirstOrDefault(v => path.Path == v || path.Path.StartsWith(v + "/"));
            return volume != null && new Java.IO.File(volume).IsDirectory ? "mounted" : "unknown";
        }
    }
}

namespace Android.OS.Storage
{
    public class StorageManager : Java.Lang.Object
    {
        [Runtime.Register("getVolumePaths")]
        private string[] GetVolumePaths() => Environment.VolumePaths();
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string StorageService = "storage";

        // Runtime permissions the user has granted to the app since the device booted.
        internal static readonly HashSet<string> GrantedPermissions = new HashSet<string>();

        public Context ApplicationContext => Android.App.Application.Context;

        public Java.Lang.Object GetSystemService(string name)
        {
            return name == StorageService ? new Android.OS.Storage.StorageManager() : null;
        }

        public Permission CheckSelfPermission(string permission)
        {
            return GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        public void StartActivity(Intent intent) => Android.App.Instrumentation.Launch(intent);
    }

    public class Intent : Java.Lang.Object
    {
        public Intent(Context packageContext, Type type) => ActivityType = type;

        internal Type ActivityType { get; }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState) { }

        internal void Create() => OnCreate(null);

        public virtual void OnBackPressed() => Finish();

        public void Finish() => Instrumentation.Activities.Remove(this);

        /// <summary>
        /// The device's user answers the system prompt: granted, unless PERMISSION_ANSWER=deny. The
        /// result reaches OnRequestPermissionsResult on the main looper, as on Android.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            if (System.Environment.GetEnvironmentVariable("PERMISSION_ANSWER") != "deny")
            {
                GrantedPermissions.UnionWith(permissions);
            }
            var results = permissions.Select(CheckSelfPermission).ToArray();
            new Handler(Looper.MainLooper).Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }

    public enum Keycode
    {
        Back = 4
    }

    /// <summary>Drives activities as the system does: start, back stack and key presses.</summary>
    public class Instrumentation
    {
        internal static readonly List<Activity> Activities = new List<Activity>();

        /// <summary>Boots the phone: calling thread as main thread, no activities, no granted
        /// permissions, the app's files folder, and the standard public folders on the primary volume.</summary>
        public static Instrumentation Boot()
        {
            Looper.PrepareMainLooper();
            Activities.Clear();
            Context.GrantedPermissions.Clear();
            // The app's private files folder, which .NET names Personal.
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create);
            foreach (var folder in Android.OS.Environment.PublicDirectories)
            {
                System.IO.Directory.CreateDirectory(Android.OS.Environment.GetExternalStoragePublicDirectory(folder).Path);
            }
            return new Instrumentation();
        }

        public Activity StartActivitySync(Intent intent) => Launch(intent);

        /// <summary>The Back key goes to the activity on top.</summary>
        public void SendKeyDownUpSync(Keycode key)
        {
            if (key == Keycode.Back)
            {
                Activities.LastOrDefault()?.OnBackPressed();
            }
        }

        internal static Activity Launch(Intent intent)
        {
            var caller = Activities.LastOrDefault();
            var activity = (Activity)Activator.CreateInstance(intent.ActivityType);
            Activities.Add(activity);
            if (caller?.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
            {
                caller.Finish();
            }
            activity.Create();
            return activity;
        }
    }
}
