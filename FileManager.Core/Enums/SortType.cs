/*
 * Orderings for a file listing: by name or by last-modified date in either direction, or by
 * favorite.
 */
namespace FileManager.Core.Enums
{
    public enum SortType
    {
        ByNameAsc,
        ByNameDesc,
        ByLastModifiedDateAsc,
        ByLastModifiedDateDesc,
        ByFavorite
    }
}
