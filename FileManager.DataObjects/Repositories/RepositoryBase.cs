using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using FileManager.DataObjects.Base;
using FileManager.Repositories.Abstractions;
using SQLite;

namespace FileManager.Repositories
{
    /// <summary>
    /// One SQLite-net table per record type in the app's database file; the table is created on
    /// first use.
    /// </summary>
    public abstract class RepositoryBase<T> : IRepository<T> where T : IDataObjectBase, new()
    {
        public const string DatabaseName = "FileManager.db3";

        protected readonly SQLiteConnection Connection;

        protected RepositoryBase(ISQLiteConnectionFactory connectionFactory)
        {
            Connection = connectionFactory.CreateConnection(DatabaseName);
            Connection.CreateTable<T>();
        }

        public T FindBy(Expression<Func<T, bool>> predicate)
        {
            return Connection.Table<T>().FirstOrDefault(predicate);
        }

        /// <summary>
        /// A record with no Id yet is inserted and gets its Id; one with an Id is updated.
        /// </summary>
        public void Save(T item)
        {
            if (item.Id == 0)
            {
                Connection.Insert(item);
            }
            else
            {
                Connection.Update(item);
            }
        }

        public void DeleteItem(long id)
        {
            Connection.Delete<T>(id);
        }

        public List<T> GetList()
        {
            return Connection.Table<T>().ToList();
        }

        public List<T> GetList(Expression<Func<T, bool>> predicate)
        {
            return Connection.Table<T>().Where(predicate).ToList();
        }
    }
}
