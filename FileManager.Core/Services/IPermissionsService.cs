/*
 * Checks or requests runtime permissions and returns the status of each requested permission,
 * keyed by the permission.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace FileManager.Core.Services
{
    public interface IPermissionsService
    {
        Task<Dictionary<Permission, PermissionStatus>> CheckPermissions(params Permission[] permissions);

        Task<Dictionary<Permission, PermissionStatus>> AskPermissions(params Permission[] permissions);
    }
}
