using System;
using Prism.Mvvm;

namespace FileManager.Core.Models
{
    /// <summary>
    /// One file or folder; sizes are those of its volume, in bytes, and LastModified is in
    /// milliseconds since 1970. IsFavorite raises a change notice so the star follows it.
    /// </summary>
    public class FileInfoModel : BindableBase
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public long FreeSpace { get; set; }

        public long TotalSpace { get; set; }

        public long UsableSpace { get; set; }

        public bool IsDirectory { get; set; }

        public bool IsFile { get; set; }

        public bool IsHidden { get; set; }

        public bool IsAbsolute { get; set; }

        public long LastModified { get; set; }

        public string Parent { get; set; }

        private bool _isFavorite;
        public bool IsFavorite
        {
            get => _isFavorite;
            set => SetProperty(ref _isFavorite, value);
        }

        public string LastModifiedDisplay => DateTimeOffset.FromUnixTimeMilliseconds(LastModified).LocalDateTime.ToString("g");
    }
}
