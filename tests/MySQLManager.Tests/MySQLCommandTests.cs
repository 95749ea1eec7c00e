/*
 * These xUnit tests run MySQLCommand against a live MySQL server, and each test gets its own
 * uniquely named database from Server.Info, so no state is shared between tests. Each test checks
 * the call's true result on success and then a failing case, which must throw rather than return
 * false. Server.Scalar reads results back over a separate connection.
 */
using MySql.Data.MySqlClient;
using System.IO;
using Xunit;

namespace MySQLManager.Tests
{
    public class MySQLCommandTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so this instance is not shared between
        /// tests.
        /// </summary>
        private readonly MySQLCommand command = new MySQLCommand();

        [Fact]
        public void CheckConnectAnswersTrueAndThrowsOnAWrongPassword()
        {
            var info = Server.Info("connect");
            Assert.True(command.checkConnect(info));
            // Appending to Password changes the same info object, so the second call keeps host
            // and user but fails authentication.
            info.Password += "wrong";
            Assert.Throws<MySqlException>(() => command.checkConnect(info));
        }

        [Fact]
        public void CheckConnectDbThrowsUntilTheDatabaseIsCreated()
        {
            var info = Server.Info("connectdb");
            // Server.Info only names a database without creating it, so this connection fails
            // until CreateDatabase runs.
            Assert.Throws<MySqlException>(() => command.checkConnectDb(info));
            command.CreateDatabase(info);
            Assert.True(command.checkConnectDb(info));
        }

        [Fact]
        public void CreateDatabaseMakesAUtf8DatabaseOnce()
        {
            var info = Server.Info("create");
            Assert.True(command.CreateDatabase(info));
            // DATABASE() is the test's database because Scalar's connection string names it;
            // utf8mb3 is how the server reports the utf8 character set.
            Assert.Equal("utf8mb3", Server.Scalar(info, "SELECT DEFAULT_CHARACTER_SET_NAME FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = DATABASE()"));
            // A second create under the same name must throw MySqlException instead of returning
            // false.
            Assert.Throws<MySqlException>(() => command.CreateDatabase(info));
        }

        [Fact]
        public void ExecuteScriptRunsEveryStatementAndThrowsOnBadSql()
        {
            var info = Server.Info("script");
            command.CreateDatabase(info);
            // Three statements in one string; the GROUP_CONCAT result of "1,2" proves that both
            // inserts ran.
            Assert.True(command.ExecuteScript("CREATE TABLE t (v INT); INSERT INTO t VALUES (1); INSERT INTO t VALUES (2);", info));
            Assert.Equal("1,2", Server.Scalar(info, "SELECT GROUP_CONCAT(v ORDER BY v) FROM t"));
            // The misspelt keyword makes the server reject the script.
            Assert.Throws<MySqlException>(() => command.ExecuteScript("CREATE TABEL u (v INT);", info));
        }

        [Fact]
        public void ExecuteScriptFromFileRunsTheFileAndThrowsWhenItIsMissing()
        {
            var info = Server.Info("file");
            command.CreateDatabase(info);
            // The file takes the database's unique name, so separate runs don't overwrite each
            // other's script.
            var path = Path.Combine(Path.GetTempPath(), info.Database + ".sql");
            File.WriteAllText(path, "CREATE TABLE t (v INT); INSERT INTO t VALUES (7);");
            Assert.True(command.ExecuteScriptFromFile(path, info));
            // Comparing with int 7 works because an INT column comes back from ExecuteScalar as a
            // boxed Int32.
            Assert.Equal(7, Server.Scalar(info, "SELECT v FROM t"));
            Assert.Throws<FileNotFoundException>(() => command.ExecuteScriptFromFile(path + ".missing", info));
        }
    }
}
