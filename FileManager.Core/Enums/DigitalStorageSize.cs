/*
 * Units that StorageSizeConverter can be told to format a byte count in.
 */
namespace FileManager.Core.Enums
{
    public enum DigitalStorageSize
    {
        Gigabyte
    }
}
