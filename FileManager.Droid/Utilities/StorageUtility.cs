/*
 * Reads device storage through Android APIs and copies java.io.File properties into the app's
 * model types: volumes become StorageInfoModel, and public folders, single paths and directory
 * listings become FileInfoModel. GetStorageList finds volume roots through the StorageManager of
 * the current activity's application context. GetBreadCrumbs calls GetStorageList again to split a
 * path into a volume root plus folder names. No state is kept between calls. Each method builds
 * new File objects and reads their sizes, flags and timestamps at that moment, so the results are
 * snapshots.
 */
using Android.Content;
using Android.OS;
using Android.OS.Storage;
using FileManager.Core.Enums;
using FileManager.Core.Exceptions;
using FileManager.Core.Models;
using FileManager.Core.Utilities;
using Java.IO;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Linq;
using Environment = Android.OS.Environment;

namespace FileManager.Droid.Utilities
{
    public class StorageUtility : IStorageUtility
    {
        public List<StorageInfoModel> GetStorageList()
        {
            // This lookup and cast sit outside the try, so a failure here is not wrapped in
            // StorageException.
            var storageManager = (StorageManager)CrossCurrentActivity.Current.AppContext.GetSystemService(Context.StorageService);

            try
            {
                // getVolumePaths is reached through Java reflection; any lookup or call failure is
                // rethrown as StorageException, keeping the cause.
                var volumePaths = (string[])storageManager.Class.GetMethod("getVolumePaths").Invoke(storageManager);
                var list = new List<StorageInfoModel>();

                // Every returned path becomes one entry, whatever its state; unmounted or removed
                // volumes are listed too, and callers filter on State if they need to.
                foreach (var path in volumePaths)
                {
                    var file = new File(path);
                    // State is the platform's external-storage state string for that volume, such
                    // as "mounted", read per path.
                    var state = Environment.GetExternalStorageState(file);

                    // The three space values are byte counts taken from the File. UsableSpace can
                    // be lower than FreeSpace because it counts only what this app may write.
                    list.Add(new StorageInfoModel
                    {
                        Name = file.Name,
                        Path = file.Path,
                        FreeSpace = file.FreeSpace,
                        TotalSpace = file.TotalSpace,
                        UsableSpace = file.UsableSpace,
                        State = state
                    });
                }

                return list;
            }
            catch (Exception ex)
            {
                // Only the message is copied; the original stays as InnerException, so callers
                // catch one exception type whether reflection, the cast or a File call failed.
                throw new StorageException(ex.Message, ex);
            }
        }

        public FileInfoModel GetExternalStorageDirectory(PublicFolder publicFolder)
        {
            // Enum values without a case below fall back to Documents.
            string folderPath = Environment.DirectoryDocuments;

            switch (publicFolder)
            {
                case PublicFolder.Alarms:
                    folderPath = Environment.DirectoryAlarms;
                    break;
                case PublicFolder.Documents:
                    folderPath = Environment.DirectoryDocuments;
                    break;
                case PublicFolder.Download:
                    folderPath = Environment.DirectoryDownloads;
                    break;
                case PublicFolder.Movies:
                    folderPath = Environment.DirectoryMovies;
                    break;
                case PublicFolder.Music:
                    folderPath = Environment.DirectoryMusic;
                    break;
                case PublicFolder.Pictures:
                    folderPath = Environment.DirectoryPictures;
                    break;
                case PublicFolder.Ringtones:
                    folderPath = Environment.DirectoryRingtones;
                    break;
            }

            // This resolves the folder under primary shared storage, for example Downloads to
            // ".../Download". The directory need not exist: then IsDirectory is false and
            // LastModified is 0.
            var file = Environment.GetExternalStoragePublicDirectory(folderPath);

            if (file is not null)
            {
                return new FileInfoModel
                {
                    Name = file.Name,
                    Path = file.Path,
                    FreeSpace = file.FreeSpace,
                    TotalSpace = file.TotalSpace,
                    UsableSpace = file.UsableSpace,
                    IsDirectory = file.IsDirectory,
                    IsFile = file.IsFile,
                    IsHidden = file.IsHidden,
                    IsAbsolute = file.IsAbsolute,
                    LastModified = file.LastModified(),
                    Parent = file.Parent
                };
            }

            // Null is returned only when the platform gives no directory at all.
            return null;
        }

        public FileInfoModel GetFileInfo(string path)
        {
            var file = new File(path);

            // Without this check a missing path would produce a model with zero sizes and all
            // flags false, so null is returned instead.
            if (file.Exists())
            {
                return new FileInfoModel
                {
                    Name = file.Name,
                    Path = file.Path,
                    FreeSpace = file.FreeSpace,
                    TotalSpace = file.TotalSpace,
                    UsableSpace = file.UsableSpace,
                    IsDirectory = file.IsDirectory,
                    IsFile = file.IsFile,
                    IsHidden = file.IsHidden,
                    IsAbsolute = file.IsAbsolute,
                    LastModified = file.LastModified(),
                    Parent = file.Parent
                };
            }
            return null;
        }

        public List<FileInfoModel> GetFileList(string path)
        {
            File folder = new File(path);
            // The path must name a listable directory: ListFiles returns null otherwise, and
            // ToList then throws.
            List<File> files = folder.ListFiles().ToList();

            // Entries keep the order ListFiles returns, which is not sorted, so callers that want
            // alphabetical order must sort the list themselves.
            return files.Select(file => new FileInfoModel
            {
                Name = file.Name,
                Path = file.Path,
                FreeSpace = file.FreeSpace,
                TotalSpace = file.TotalSpace,
                UsableSpace = file.UsableSpace,
                IsDirectory = file.IsDirectory,
                IsFile = file.IsFile,
                IsHidden = file.IsHidden,
                IsAbsolute = file.IsAbsolute,
                LastModified = file.LastModified(),
                Parent = file.Parent
            }).ToList();
        }

        /// <summary>
        /// Example: with volume /storage/emulated/0 and path /storage/emulated/0/Download/a, the
        /// result is ["/storage/emulated/0", "Download", "a"].
        /// </summary>
        public List<string> GetBreadCrumbs(string path)
        {
            // This reruns the reflective volume lookup, so it can throw StorageException too.
            var volumePaths = GetStorageList().Select(x => x.Path);
            var currentPath = new File(path);
            var breadCrumbs = new List<string>();
            string storagePath = string.Empty;

            foreach (var volumePath in volumePaths)
            {
                // This is a substring test, and the first matching volume in list order wins.
                if (currentPath.Path.Contains(volumePath))
                {
                    storagePath = volumePath;
                    break;
                }
            }

            // The volume path is always the first entry; when no volume matched it is empty and
            // the remaining crumbs come from the whole path.
            breadCrumbs.Add(storagePath);

            // With storagePath "/storage/emulated/0", the path "/storage/emulated/0/Download/a"
            // becomes "/Download/a". Splitting that gives "", "Download" and "a", and the empty
            // first segment is then dropped.
            var relativePath = storagePath.Length > 0 ? currentPath.Path.Replace(storagePath, "") : currentPath.Path;

            // Empty segments from leading, trailing or doubled slashes are dropped.
            breadCrumbs.AddRange(relativePath
                   .Split('/', StringSplitOptions.None)
                   .Where(x => !string.IsNullOrEmpty(x)));

            return breadCrumbs;
        }
    }
}
