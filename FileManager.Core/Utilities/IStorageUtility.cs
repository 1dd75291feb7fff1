using System.Collections.Generic;
using FileManager.Core.Enums;
using FileManager.Core.Models;

namespace FileManager.Core.Utilities
{
    /// <summary>
    /// The platform's storage: volumes, public folders, folder listings and breadcrumbs.
    /// </summary>
    public interface IStorageUtility
    {
        List<StorageInfoModel> GetStorageList();

        FileInfoModel GetExternalStorageDirectory(PublicFolder publicFolder);

        FileInfoModel GetFileInfo(string path);

        List<FileInfoModel> GetFileList(string path);

        List<string> GetBreadCrumbs(string path);
    }
}
