/*
 * Android implementation of ISqliteConnection, registered with the Xamarin.Forms DependencyService
 * by the assembly attribute below.
 */
using System;
using System.IO;
using SQLite;
using Dorrano.Data;
using Dorrano.Droid.Data;
using Xamarin.Forms;

[assembly: Dependency(typeof(Sqlite_Android))]

namespace Dorrano.Droid.Data
{
    public class Sqlite_Android : ISqliteConnection
    {
        public Sqlite_Android()
        {

        }

        /// <summary>
        /// Each call opens a new connection to TestDB.db3 in the app's personal folder; the caller
        /// owns the connection and must dispose it.
        /// </summary>
        public SQLiteConnection GetConnections()
        {
            var sqliteFilename = "TestDB.db3";
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal); // Documents folder
            string path = Path.Combine(documentsPath, sqliteFilename);
            return new SQLiteConnection(path);
        }
    }
}
