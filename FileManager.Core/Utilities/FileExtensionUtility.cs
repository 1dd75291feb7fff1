/*
 * Classifies a file by its path's extension. The six image extensions map to Image, then .pdf and
 * .apk are checked, and anything else is Other.
 */
using System.IO;
using System.Linq;
using FileManager.Core.Enums;

namespace FileManager.Core.Utilities
{
    public static class FileExtensionUtility
    {
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" };

        /// <summary>
        /// The type comes from the path's extension alone, ignoring case.
        /// </summary>
        public static FileType GetFileType(string path)
        {
            // Path.GetExtension keeps the dot, so "Scan.PDF" gives ".pdf" and then PDF. A path
            // with no extension gives an empty string and then Other.
            var extension = Path.GetExtension(path).ToLowerInvariant();

            if (ImageExtensions.Contains(extension))
            {
                return FileType.Image;
            }

            switch (extension)
            {
                case ".pdf":
                    return FileType.PDF;
                case ".apk":
                    return FileType.APK;
                default:
                    return FileType.Other;
            }
        }
    }
}
