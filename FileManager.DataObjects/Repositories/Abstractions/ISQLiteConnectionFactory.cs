using SQLite;

namespace FileManager.Repositories.Abstractions
{
    /// <summary>
    /// Each platform opens the database file in its own place.
    /// </summary>
    public interface ISQLiteConnectionFactory
    {
        SQLiteConnection CreateConnection(string dbName);
    }
}
