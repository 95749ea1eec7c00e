/*
 * Builds connection settings for the tests from environment variables, using fixed defaults for
 * any that are unset. Every database name gets a random suffix, so no two calls share a database.
 * WithConfigurationTable chains Info, CreateDatabase and the shipped script, while Scalar opens
 * its own connection through ConnectionString to check results without going through the library.
 */
using MySql.Data.MySqlClient;
using System;
using System.IO;

namespace MySQLManager.Tests
{
    /// <summary>
    /// The server that .ci/run starts, or the one that MYSQL_HOST, MYSQL_PORT, MYSQL_USER and MYSQL_PASSWORD name.
    /// </summary>
    internal static class Server
    {
        public static ConnectionInfo Info(string database)
        {
            // The suffix is the first eight hex digits of a new GUID; "N" format has no hyphens,
            // so Info("dao") gives a name such as dao_3f2a9c1b.
            var info = new ConnectionInfo(Env("MYSQL_HOST", "127.0.0.1"), Env("MYSQL_USER", "mysqlmanager"), Env("MYSQL_PASSWORD", "mysqlmanager"), database + "_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            // int.Parse throws FormatException when MYSQL_PORT is set to a non-numeric value.
            info.Port = int.Parse(Env("MYSQL_PORT", "3307"));
            return info;
        }

        // A new database with the tb_Configuration.sql that the library ships.
        public static ConnectionInfo WithConfigurationTable(string database)
        {
            var info = Info(database);
            new MySQLCommand().CreateDatabase(info);
            new MySQLCommand().ExecuteScriptFromFile(Path.Combine(AppContext.BaseDirectory, "tb_Configuration.sql"), info);
            return info;
        }

        public static string ConnectionString(ConnectionInfo info)
        {
            // Database is included, so unqualified table names in Scalar resolve inside the test's
            // own database.
            return "Data Source=" + info.DataSource + ";UserId=" + info.UserId + ";PWD=" + info.Password + ";Port=" + info.Port + ";Database=" + info.Database + ";";
        }

        public static object Scalar(ConnectionInfo info, string sql)
        {
            using (var connection = new MySqlConnection(ConnectionString(info)))
            {
                connection.Open();
                // The connection is disposed once ExecuteScalar returns; the result is null when
                // no row comes back and DBNull for a NULL value.
                return new MySqlCommand(sql, connection).ExecuteScalar();
            }
        }

        private static string Env(string name, string fallback)
        {
            // Only an unset variable falls back, because ?? reacts to null alone; a variable that
            // is set but empty is used as it is.
            return Environment.GetEnvironmentVariable(name) ?? fallback;
        }
    }
}
