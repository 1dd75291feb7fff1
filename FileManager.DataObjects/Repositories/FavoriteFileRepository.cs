/*
 * Stores favorite-file records through RepositoryBase, whose constructor opens the database and
 * creates the table.
 */
using FileManager.DataObjects;
using FileManager.Repositories.Abstractions;

namespace FileManager.Repositories
{
    public class FavoriteFileRepository : RepositoryBase<FavoriteFileDataObject>, IFavoriteFileRepository
    {
        public FavoriteFileRepository(ISQLiteConnectionFactory connectionFactory) : base(connectionFactory)
        {
        }
    }
}
