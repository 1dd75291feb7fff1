/*
 * Holds one favorite entry's path, name, parent and directory flag, with no behavior.
 */
namespace FileManager.Entities
{
    public class FavoriteFileEntity
    {
        public string Path { get; set; }

        public string Name { get; set; }

        public string Parent { get; set; }

        public bool IsDirectory { get; set; }
    }
}
