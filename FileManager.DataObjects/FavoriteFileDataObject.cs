using FileManager.DataObjects.Base;
using SQLite;

namespace FileManager.DataObjects
{
    /// <summary>
    /// One favourite entry, stored as a row in its own SQLite-net table; Id comes from the base
    /// class.
    /// </summary>
    public class FavoriteFileDataObject : DataObjectBase
    {
        /// <summary>
        /// Path to the file/directory.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Name of the file/directory.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Path to the Parent directory.
        /// </summary>
        public string Parent { get; set; }

        /// <summary>
        /// Determines if this object represents a directory.
        /// </summary>
        public bool IsDirectory { get; set; }

        /// <summary>
        /// SQLite-net needs a public parameterless constructor to create objects when reading rows.
        /// </summary>
        public FavoriteFileDataObject() { }
    }
}
