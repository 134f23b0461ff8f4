using System;
using System.IO;
using ALTELIN.DataBase;
using SQLite;

namespace ALTELIN.Start
{
    /// <summary>
    /// The program's local store: one SQLite file in the folder named by ALTELIN_DATA, else in
    /// the user's local application data folder.
    /// </summary>
    public class SQLiteStore : ISQLite
    {
        public SQLiteConnection GetConnection()
        {
            string folder = Environment.GetEnvironmentVariable("ALTELIN_DATA");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ALTELIN");
            Directory.CreateDirectory(folder);
            return new SQLiteConnection(Path.Combine(folder, "altelin.db3"));
        }
    }
}
