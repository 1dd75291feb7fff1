/*
 * Kinds of file that FileExtensionUtility derives from a path's extension.
 */
namespace FileManager.Core.Enums
{
    public enum FileType
    {
        Image,
        PDF,
        APK,
        Other
    }
}
