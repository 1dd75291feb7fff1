/*
 * Abstract base that gives each derived data object a long Id, which SQLite treats as an
 * auto-incremented primary key.
 */
using SQLite;

namespace FileManager.DataObjects.Base
{
    public abstract class DataObjectBase : IDataObjectBase
    {
        [PrimaryKey, AutoIncrement]
        public virtual long Id { get; set; }
    }
}
