/*
 * Declares a single call that returns a SQLite connection to the caller.
 */
using SQLite;

namespace DrasaTia
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
