/*
 * Data access for one record type: find the first match, save, delete by id, and list either all
 * records or those matching a predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using FileManager.DataObjects.Base;

namespace FileManager.Repositories.Abstractions
{
    public interface IRepository<T> where T : IDataObjectBase
    {
        T FindBy(Expression<Func<T, bool>> predicate);

        void Save(T item);

        void DeleteItem(long id);

        List<T> GetList();

        List<T> GetList(Expression<Func<T, bool>> predicate);
    }
}
