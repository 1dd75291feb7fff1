/*
 * Implements IPermissionsService over CrossPermissions.Current. Checking queries one permission at
 * a time, while asking passes the whole set to the plugin in a single request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace FileManager.Core.Services
{
    /// <summary>
    /// Runtime permissions through Plugin.Permissions; each result maps a permission to its status.
    /// </summary>
    public class PermissionsService : IPermissionsService
    {
        public async Task<Dictionary<Permission, PermissionStatus>> CheckPermissions(params Permission[] permissions)
        {
            var result = new Dictionary<Permission, PermissionStatus>();

            // Each check is awaited before the next starts. If a permission is listed twice, it
            // keeps a single entry, because the indexer overwrites it.
            foreach (var permission in permissions)
            {
                result[permission] = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            }

            return result;
        }

        /// <summary>
        /// Returns the plugin's own task. On Android that task finishes once MainActivity passes
        /// the system's answer on to the plugin.
        /// </summary>
        public Task<Dictionary<Permission, PermissionStatus>> AskPermissions(params Permission[] permissions)
        {
            return CrossPermissions.Current.RequestPermissionsAsync(permissions);
        }
    }
}
