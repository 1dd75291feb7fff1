/*
 * Contract for a readable and writable long Id, implemented by the abstract data object base.
 */
namespace FileManager.DataObjects.Base
{
    public interface IDataObjectBase
    {
        long Id { get; set; }
    }
}
