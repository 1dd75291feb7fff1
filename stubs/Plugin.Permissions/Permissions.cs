// Stand-in for Plugin.Permissions: the status comes from the device's granted runtime permissions,
// and a request goes through the current activity's system prompt; the answer arrives through
// the activity's OnRequestPermissionsResult, which hands it to PermissionsImplementation.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using Plugin.Permissions.Abstractions;
using AndroidPermission = Android.Content.PM.Permission;

namespace Plugin.Permissions.Abstractions
{
    /// <summary>
    /// Only two members in this stub; Plugin.Permissions defines many more, such as Camera and
    /// Location.
    /// </summary>
    public enum Permission
    {
        Unknown,
        Storage
    }

    public enum PermissionStatus
    {
        Denied,
        Granted,
        Unknown
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    public class PermissionsImplementation : IPermissions
    {
        private const int RequestCode = 25;
        private TaskCompletionSource<Dictionary<Permission, PermissionStatus>> _request;
        private Permission[] _requested;

        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(Check(permission));

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            if (permissions.All(permission => Check(permission) == PermissionStatus.Granted))
            {
                return Task.FromResult(permissions.ToDictionary(permission => permission, permission => PermissionStatus.Granted));
            }
            _requested = permissions;
            _request = new TaskCompletionSource<Dictionary<Permission, PermissionStatus>>();
            CrossCurrentActivity.Current.Activity.RequestPermissions(permissions.SelectMany(ManifestNames).ToArray(), RequestCode);
            return _request.Task;
        }

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, AndroidPermission[] grantResults)
        {
            if (requestCode == RequestCode && _request != null)
            {
                // grantResults are ignored in this stub: each requested permission is checked
                // again with the device, while Plugin.Permissions reads the results passed in.
                _request.TrySetResult(_requested.ToDictionary(permission => permission, Check));
            }
        }

        private static PermissionStatus Check(Permission permission)
        {
            var context = CrossCurrentActivity.Current.AppContext;
            var names = ManifestNames(permission);
            return names.Length > 0 && names.All(name => context.CheckSelfPermission(name) == AndroidPermission.Granted)
                ? PermissionStatus.Granted
                : PermissionStatus.Denied;
        }

        private static string[] ManifestNames(Permission permission) =>
            permission == Permission.Storage
                ? new[] { "android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE" }
                : new string[0];
    }
}
