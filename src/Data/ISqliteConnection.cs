/*
 * Platform hook that returns a SQLite connection for the shared code.
 */
using SQLite;
namespace Dorrano.Data
{
  interface ISqliteConnection
    {
        SQLiteConnection GetConnections();
    }
}
