/*
 * Declares SQL Server access: open and close a connection, begin a serializable transaction, roll
 * it back and run non-query statements.
 */
using System.Data.SqlClient;

namespace ClrLib.Interfaces
{
    public interface ISqlWrapper
    {
        void openSqlConnection( string server
                               , string database
                               , string user
                               , string password
        );

        void closeSqlConnection();

        void startSerializableTransaction();

        void rollbackTransaction();

        void executeNonQuery( string statement);
    }
}
