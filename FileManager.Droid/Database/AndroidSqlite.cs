/*
 * Opens SQLite connections to a named database file kept in the app's personal folder.
 */
using FileManager.Repositories.Abstractions;
using SQLite;
using System;

namespace FileManager.Droid.Database
{
    public class AndroidSqlite : ISQLiteConnectionFactory
    {
        public SQLiteConnection CreateConnection(string dbName)
        {
            var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); // Documents folder
            var path = System.IO.Path.Combine(documentsPath, dbName);

            // DateTime values are stored as integer ticks rather than text.
            return new SQLiteConnection(path, storeDateTimeAsTicks: true);
        }
    }
}
