/*
 * Tests whether a MySQL server or database can be reached, creates a database and runs SQL
 * scripts, with each call opening its own MySqlConnection from a ConnectionInfo. Two private
 * builders produce the connection string: one without the Database entry for server-level work,
 * and one with it for database-level work. Errors from the driver are rethrown to the caller as
 * the original exception object. ExecuteScriptFromFile reads a file's text and passes it to
 * ExecuteScript.
 */
using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace MySQLManager
{
    /// <summary>
    /// Lớp MySql tổng
    /// </summary>
    public class MySQLCommand
    {
        /// <summary>
        /// Joins keyword=value pairs with semicolons. For example, server localhost, user admin and
        /// port 3306 give Data Source=localhost;Persist Security
        /// Info=yes;UserId=admin;PWD=...;Port=3306;
        /// </summary>
        private string getStringConnectionWithoutDatabase(ConnectionInfo connectInfo)
        {
            var connectString = "Data Source=" + connectInfo.DataSource + ";";
            connectString += "Persist Security Info=yes;";
            connectString += "UserId=" + connectInfo.UserId + ";";
            connectString += "PWD=" + connectInfo.Password + ";";
            connectString += "Port=" + connectInfo.Port.ToString() + ";";

            return connectString;
        }

        /// <summary>
        /// Same as the builder above plus a trailing Database entry, so opening fails when that
        /// database is missing. checkConnectDb relies on this.
        /// </summary>
        private string getStringConnection(ConnectionInfo connectInfo)
        {
            var connectString = "Data Source=" + connectInfo.DataSource + ";";
            connectString += "Persist Security Info=yes;";
            connectString += "UserId=" + connectInfo.UserId + ";";
            connectString += "PWD=" + connectInfo.Password + ";";
            connectString += "Port=" + connectInfo.Port.ToString() + ";";
            connectString += "Database=" + connectInfo.Database + ";";

            return connectString;
        }

        /// <summary>
        /// Wraps a name in backticks and doubles any backtick inside it. For example, a`b becomes
        /// `a``b`, and null becomes an empty quoted name.
        /// </summary>
        private static string quoteIdentifier(string name)
        {
            return "`" + (name ?? "").Replace("`", "``") + "`";
        }

        /// <summary>
        /// Kiểm tra kết nối với sql server
        /// </summary>
        /// <param name="connectInfo"></param>
        public bool checkConnect(ConnectionInfo connectInfo)
        {
            // Opens a connection without selecting a database. A login or network failure does not
            // return false: Open throws and the catch rethrows the exception.
            var result = false;
            try
            {
                var connectString = getStringConnectionWithoutDatabase(connectInfo);
                //Mở kết nối
                var sqlCon = new MySqlConnection(connectString);
                sqlCon.Open();
                //Kiểm tra trạng thái kết nối
                if (sqlCon.State == System.Data.ConnectionState.Closed || sqlCon.State == System.Data.ConnectionState.Broken)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }

                //Đóng kết nối
                sqlCon.Close();
            }
            catch (Exception ex)
            {
                var manaEx = new MySQLManagerException();
                throw ex;
            }
            //Trả kết quả
            return result;
        }

        /// <summary>
        /// Kiểm tra kết nối với sql server trong trường hợp kiểm tra database
        /// </summary>
        /// <param name="connectInfo"></param>
        public bool checkConnectDb(ConnectionInfo connectInfo)
        {
            // Like checkConnect but with the Database entry included, so a missing or inaccessible
            // database also throws.
            var result = false;
            try
            {
                var connectString = getStringConnection(connectInfo);
                //Mở kết nối
                var sqlCon = new MySqlConnection(connectString);
                sqlCon.Open();
                //Kiểm tra trạng thái kết nối
                if (sqlCon.State == System.Data.ConnectionState.Closed || sqlCon.State == System.Data.ConnectionState.Broken)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }

                //Đóng kết nối
                sqlCon.Close();
            }
            catch (Exception ex)
            {
                var manaEx = new MySQLManagerException();
                throw ex;
            }
            //Trả kết quả
            return result;
        }

        /// <summary>
        /// Tạo cơ sở dữ liệu
        /// </summary>
        public bool CreateDatabase(ConnectionInfo connectInfo)
        {
            // Connects without a database, because the target does not exist yet. It returns true
            // on success, and any failure, such as the database already existing, is thrown rather
            // than returned as false.
            var connectString = getStringConnectionWithoutDatabase(connectInfo);
            var mySQlCon = new MySqlConnection(connectString);
            try
            {
                string utf = " CHARACTER SET " + "'utf8'" + " COLLATE " + "'utf8_general_ci'";
                mySQlCon.Open();
                // The name goes through quoteIdentifier because identifiers cannot be bound as
                // command parameters. The new database uses the utf8 character set with
                // utf8_general_ci collation.
                MySqlCommand cmd = new MySqlCommand("CREATE DATABASE " + quoteIdentifier(connectInfo.Database) + utf + ";", mySQlCon);
                cmd.ExecuteNonQuery();
                //Chọn Database vừa tạo
                cmd.CommandText = "USE " + quoteIdentifier(connectInfo.Database) + ";";
                // USE affects only this connection, which is closed right after, so later calls
                // must name the database in their own connection string.
                cmd.ExecuteNonQuery();
                //Kết thúc với Database
                mySQlCon.Close();
            }
            catch (Exception ex)
            {
                try
                {
                    mySQlCon.Close();
                }
                catch { }
                var manaEx = new MySQLManagerException();
                throw ex;
            }
            //Trả kết quả
            return true;
        }

        /// <summary>
        /// Thực thi súc tích
        /// </summary>
        /// <param name="script"></param>
        /// <param name="connectInfo"></param>
        public bool ExecuteScript(string script, ConnectionInfo connectInfo)
        {
            // Runs the whole script as one command on a connection that includes the Database
            // entry. It returns true or throws, and never returns false.
            var connectString = getStringConnection(connectInfo);
            var mySQlCon = new MySqlConnection(connectString);
            try
            {
                //Thực thi script
                mySQlCon.Open();
                MySqlCommand cmd = new MySqlCommand(script, mySQlCon);
                cmd.ExecuteNonQuery();
                //Kết thúc
                mySQlCon.Close();
            }
            catch (Exception ex)
            {
                try
                {
                    mySQlCon.Close();
                }
                catch { }
                var manaEx = new MySQLManagerException();
                throw ex;
            }
            //Trả kết quả
            return true;
        }

        /// <summary>
        /// Thực thi súc tích từ file sql
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="connectInfo"></param>
        public bool ExecuteScriptFromFile(string filepath, ConnectionInfo connectInfo)
        {
            try
            {
                // FileMode.Open throws when the file is missing. StreamReader then reads the whole
                // text using its default encoding detection.
                System.IO.FileStream fileStream = new System.IO.FileStream(filepath, System.IO.FileMode.Open);
                System.IO.TextReader textReader = new System.IO.StreamReader(fileStream);
                string strFile = textReader.ReadToEnd();
                // This class keeps no state, so running the script on a new instance gives the
                // same result as running it on this one.
                MySQLCommand mySqlMana = new MySQLCommand();
                mySqlMana.ExecuteScript(strFile, connectInfo);
            }
            catch (Exception ex)
            {
                var manaEx = new MySQLManagerException();
                throw ex;
            }
            return true;
        }

    }
}
