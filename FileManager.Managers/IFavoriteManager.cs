/*
 * Contract for managing favorite files by path: add, delete, fetch one, list all, or list by
 * parent.
 */
using System.Collections.Generic;
using FileManager.DataObjects;
using FileManager.Entities;

namespace FileManager.Managers
{
    public interface IFavoriteManager
    {
        void Add(FavoriteFileEntity fileInfo);
        void Delete(string path);
        List<FavoriteFileEntity> GetFilesByParent(string parent);
        FavoriteFileEntity GetFile(string path);
        List<FavoriteFileEntity> GetAllFiles();
        
    }
}
