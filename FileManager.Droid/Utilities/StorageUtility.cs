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
            var sm = (StorageManager)CrossCurrentActivity.Current.AppContext.GetSystemService(Context.StorageService);

            try
            {
                // getVolumePaths is reached through Java reflection; any lookup or call failure is
                // rethrown as StorageException, keeping the cause.
                var volumePaths = (string[])sm.Class.GetMethod("getVolumePaths").Invoke(sm);
                var list = new List<StorageInfoModel>();

                foreach (var path in volumePaths)
                {
                    var file = new File(path);
                    var state = Environment.GetExternalStorageState(file);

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
                throw new StorageException(ex.Message, ex);
            }
        }

        public FileInfoModel GetExternalStorageDirectory(PublicFolder publicFolder)
        {
            // Enum values without a case below fall back to Documents.
            string folderpath = Environment.DirectoryDocuments;

            switch (publicFolder)
            {
                case PublicFolder.Alarms:
                    folderpath = Environment.DirectoryAlarms;
                    break;
                case PublicFolder.Documents:
                    folderpath = Environment.DirectoryDocuments;
                    break;
                case PublicFolder.Download:
                    folderpath = Environment.DirectoryDownloads;
                    break;
                case PublicFolder.Movies:
                    folderpath = Environment.DirectoryMovies;
                    break;
                case PublicFolder.Music:
                    folderpath = Environment.DirectoryMusic;
                    break;
                case PublicFolder.Pictures:
                    folderpath = Environment.DirectoryPictures;
                    break;
                case PublicFolder.Ringtones:
                    folderpath = Environment.DirectoryRingtones;
                    break;
            }

            var _file = Environment.GetExternalStoragePublicDirectory(folderpath);

            if (_file is not null)
            {
                return new FileInfoModel
                {
                    Name = _file.Name,
                    Path = _file.Path,
                    FreeSpace = _file.FreeSpace,
                    TotalSpace = _file.TotalSpace,
                    UsableSpace = _file.UsableSpace,
                    IsDirectory = _file.IsDirectory,
                    IsFile = _file.IsFile,
                    IsHidden = _file.IsHidden,
                    IsAbsolute = _file.IsAbsolute,
                    LastModified = _file.LastModified(),
                    Parent = _file.Parent
                };
            }

            return null;
        }

        public FileInfoModel GetFileInfo(string path)
        {
            var _file = new File(path);

            if (_file.Exists())
            {
                return new FileInfoModel
                {
                    Name = _file.Name,
                    Path = _file.Path,
                    FreeSpace = _file.FreeSpace,
                    TotalSpace = _file.TotalSpace,
                    UsableSpace = _file.UsableSpace,
                    IsDirectory = _file.IsDirectory,
                    IsFile = _file.IsFile,
                    IsHidden = _file.IsHidden,
                    IsAbsolute = _file.IsAbsolute,
                    LastModified = _file.LastModified(),
                    Parent = _file.Parent
                };
            }
            return null;
        }

        public List<FileInfoModel> GetFileList(string path)
        {
            File _file = new File(path);
            // The path must name a listable directory: ListFiles returns null otherwise, and
            // ToList then throws.
            List<File> _fileList = _file.ListFiles().ToList();

            return _fileList.Select(file => new FileInfoModel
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
            var _allPaths = GetStorageList().Select(x => x.Path);
            var _currentPath = new File(path);
            var _breadCrumbs = new List<string>();
            string _stoargePath = string.Empty;

            foreach (var _path in _allPaths)
            {
                // This is a substring test, and the first matching volume in list order wins.
                if (_currentPath.Path.Contains(_path))
                {
                    _stoargePath = _path;
                    break;
                }
            }

            // The volume path is always the first entry; when no volume matched it is empty and
            // the remaining crumbs come from the whole path.
            _breadCrumbs.Add(_stoargePath);

            var _breadPath = _stoargePath.Length > 0 ? _currentPath.Path.Replace(_stoargePath, "") : _currentPath.Path;

            // Empty segments from leading, trailing or doubled slashes are dropped.
            _breadCrumbs.AddRange(_breadPath
                   .Split('/', StringSplitOptions.None)
                   .Where(x => !string.IsNullOrEmpty(x)));

            return _breadCrumbs;
        }
    }
}
