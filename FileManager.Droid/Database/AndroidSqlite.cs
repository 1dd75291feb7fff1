using FileManager.Repositories.Abstractions;
using SQLite;
using System;

namespace FileManager.Droid.Database
{
    public class AndroidSqlite : ISQLiteConnectionFactory
    {
        public SQLiteConnection CreateConnection(string dbName)
        {
            var sqliteFilename = dbName;
            var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); // Documents folder
            var path = System.IO.Path.Combine(documentsPath, sqliteFilename);

            // Keep storeDateTimeAsTicks the same for an existing database file, or previously
            // written DateTime columns are read differently.
            var conn = new SQLiteConnection(path, storeDateTimeAsTicks: true);

            return conn;
        }
    }
}
