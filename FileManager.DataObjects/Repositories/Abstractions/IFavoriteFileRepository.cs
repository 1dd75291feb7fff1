/*
 * Repository for favorite-file records; it adds nothing to IRepository.
 */
using FileManager.DataObjects;

namespace FileManager.Repositories.Abstractions
{
    public interface IFavoriteFileRepository : IRepository<FavoriteFileDataObject>
    {
    }
}
