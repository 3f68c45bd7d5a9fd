/*
 * Opens the app's SQLite database file in the personal folder for shared code reached through the
 * DependencyService. Each call returns a new connection.
 */
using System;
using System.IO;
using DrasaTia.Droid;
using SQLite;
using Xamarin.Forms;
[assembly: Dependency(typeof(SQLite_Android))]
namespace DrasaTia.Droid
{
    public class SQLite_Android : ISQLite
    {
        public SQLite_Android() { }

        public SQLiteConnection GetConnection()
        {
            var sqliteFilename = "calvonex.db3";

            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            string path = System.IO.Path.Combine(documentsPath, sqliteFilename);
            System.Console.WriteLine(path);


            if (File.Exists(path))
            {
                System.Console.WriteLine("Path exists");
            }

            // sqlite-net opens the file, creating it if it is absent. The true argument stores
            // DateTime values as ticks.
            return new SQLite.SQLiteConnection(path, true);
        }
    }
}
