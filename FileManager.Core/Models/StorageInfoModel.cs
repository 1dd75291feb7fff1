/*
 * Plain storage-volume data with two derived values: UsedSpace is TotalSpace minus FreeSpace, and
 * FriendlyName is Name title-cased by Humanizer.
 */
using Humanizer;

namespace FileManager.Core.Models
{
    /// <summary>
    /// One storage volume; sizes are in bytes.
    /// </summary>
    public class StorageInfoModel
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public long FreeSpace { get; set; }

        public long TotalSpace { get; set; }

        public long UsableSpace { get; set; }

        public string State { get; set; }

        /// <summary>
        /// With 64,000 bytes in total and 16,000 free, this gives 48,000.
        /// </summary>
        public long UsedSpace => TotalSpace - FreeSpace;

        public string FriendlyName => Name.Humanize(LetterCasing.Title);
    }
}
