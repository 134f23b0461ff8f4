/*
 * Defines a one-method contract whose implementers hand back a SQLiteConnection.
 */
using SQLite;

namespace ALTELIN.DataBase {
    public interface ISQLite {
        SQLiteConnection GetConnection();
    }
}
