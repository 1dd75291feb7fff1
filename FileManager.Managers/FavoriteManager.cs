/*
 * Stores favorite files by path through the repository and returns them as entities via the shared
 * mapper. Add skips a path that is already stored, Delete finds the record by path and removes it
 * by Id, and each query maps repository records to entities.
 */
using System.Collections.Generic;
using System.Linq;
using FileManager.DataObjects;
using FileManager.Entities;
using FileManager.Managers.Abstractions;
using FileManager.Repositories.Abstractions;

namespace FileManager.Managers
{
    public class FavoriteManager : ManagerBase, IFavoriteManager
    {
        private readonly IFavoriteFileRepository _favoriteFileRepository;

        public FavoriteManager(IServiceMapper mapper, IFavoriteFileRepository favoriteFileRepository) : base(mapper)
        {
            _favoriteFileRepository = favoriteFileRepository;
        }

        public void Add(FavoriteFileEntity fileInfo)
        {
           // The path lookup makes Add idempotent: adding the same path twice leaves a single
           // stored record.
           var favorite = _favoriteFileRepository.FindBy(x => x.Path == fileInfo.Path);
            if (favorite == null)
            {
                var favoriteFileDataObject = Mapper.Map<FavoriteFileDataObject>(fileInfo);
                _favoriteFileRepository.Save(favoriteFileDataObject);    
            }
        }

        public void Delete(string path)
        {
            var favorite = _favoriteFileRepository.FindBy(x => x.Path == path);
            if (favorite!=null)
            {
                // Removal goes by the Id of the record found for the path; an unknown path does
                // nothing.
                _favoriteFileRepository.DeleteItem(favorite.Id);
            }
        }

        public List<FavoriteFileEntity> GetAllFiles()
        {
            var favoriteFiles = _favoriteFileRepository.GetList();
            // Sorts by Id, highest first, before mapping; Ids 1, 3, 2 come back as 3, 2, 1.
            favoriteFiles = favoriteFiles.OrderByDescending(x => x.Id).ToList();
            return Mapper.Map<List<FavoriteFileEntity>>(favoriteFiles);
        }

        public List<FavoriteFileEntity> GetFilesByParent(string parent)
        {
            // Parent is matched by exact string equality, with no path normalization here.
            var favoriteFiles = _favoriteFileRepository.GetList(x => x.Parent == parent);
            return Mapper.Map<List<FavoriteFileEntity>>(favoriteFiles);

        }

        public FavoriteFileEntity GetFile(string path)
        {
            var favoriteFileDataObject = _favoriteFileRepository.FindBy(x => x.Path == path);
            if (favoriteFileDataObject != null)
            {
                return Mapper.Map<FavoriteFileEntity>(favoriteFileDataObject);
            }
            // A path with no stored favorite yields null rather than an exception.
            return null;
        }
    }
}
