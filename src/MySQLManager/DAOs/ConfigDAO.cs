/*
 * Reads and writes rows of the tb_Configuration table over MySqlConnection, opening one connection
 * for each public call. SelectConfigByName returns every row with a given name. SaveConfig begins
 * a transaction, deletes the rows for a name, inserts each entry through the private Save on that
 * same connection, and then commits. Failures in opening the connection or in running a statement
 * reach the caller as a CommonException with the default error code, without the driver's own
 * exception.
 */
using MySql.Data.MySqlClient;
using MySQLManager.Entities;
using MySQLManager.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace MySQLManager.DAOs
{
    /// <summary>
    /// Built by DAOFactory with the connection string that Service assembles.
    /// </summary>
    internal class ConfigDAO : IConfigDAO
    {
        private string tableName = "tb_Configuration";
        private string connectionString = "";

        public ConfigDAO(string sConnection)
        {
            connectionString = sConnection;
        }

        /// <summary>
        /// Binds the name as the ?ConfigurationName parameter and copies the four columns of each
        /// row into a new ConfigEntity. It returns the entities in reader order, and no matching
        /// rows gives an empty list, not null.
        /// </summary>
        public List<ConfigEntity> SelectConfigByName(string configName)
        {
            var sqlStatement = "SELECT * FROM " + tableName + " WHERE ConfigurationName=?ConfigurationName ORDER BY ConfigurationName";
            var connection = openConnection();
            var cmd = connection.CreateCommand();
            cmd.CommandText = sqlStatement;
            cmd.Parameters.AddWithValue("?ConfigurationName", configName);

            var lst = new List<ConfigEntity>();

            try
            {
                // A failure in reading a row or converting a column lands in the catch below.
                var reader = cmd.ExecuteReader();
                ConfigEntity config = null;
                while (reader.Read())
                {
                    config = new ConfigEntity();
                    config.ConfigurationID = Convert.ToInt32(reader["ConfigurationID"]);
                    config.ConfigurationName = Convert.ToString(reader["ConfigurationName"]);
                    config.ConfigurationValue = Convert.ToString(reader["ConfigurationValue"]);
                    config.Description = Convert.ToString(reader["Description"]);
                    lst.Add(config);
                }

                connection.Close();

                return lst;
            }
            catch
            {
                // Closing is attempted but its own failure is ignored, so the CommonException
                // below is the one the caller sees.
                try
                {
                    connection.Close();
                }
                catch { }

                throw new CommonException();
            }
        }

        /// <summary>
        /// Returns a connection that is already open, which the caller then owns and must close. A
        /// failure to open is rethrown as CommonException.
        /// </summary>
        private MySqlConnection openConnection()
        {
            var connection = new MySqlConnection(connectionString);

            try
            {
                connection.Open();

                return connection;
            }
            catch
            {
                throw new CommonException();
            }
        }

        /// <summary>
        /// Inserts one entry on the caller's open connection. ConfigurationID is not written. On
        /// success the connection is left open for SaveConfig to reuse for the next entry.
        /// </summary>
        private void Save(ConfigEntity config, MySqlConnection connection)
        {
            var cmd = connection.CreateCommand();
            //Insert statement
            string sqlStatement = "INSERT " + tableName + "  (ConfigurationName,ConfigurationValue,Description) VALUES  (?ConfigurationName,?ConfigurationValue,?Description) ";
            MySqlParameterCollection param = null;
            MySqlParameter paramValue = null;
            cmd.CommandText = sqlStatement;
            param = cmd.Parameters;

            paramValue = cmd.CreateParameter();
            paramValue.ParameterName = "?ConfigurationName";
            paramValue.Value = config.ConfigurationName;
            param.Add(paramValue);

            paramValue = cmd.CreateParameter();
            paramValue.ParameterName = "?ConfigurationValue";
            paramValue.Value = config.ConfigurationValue;
            param.Add(paramValue);

            paramValue = cmd.CreateParameter();
            paramValue.ParameterName = "?Description";
            paramValue.Value = config.Description;
            param.Add(paramValue);

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {
                // On failure the shared connection is closed here, which ends SaveConfig's
                // transaction without a commit.
                try
                {
                    connection.Close();
                }
                catch { }

                throw new CommonException();
            }
        }

        /// <summary>
        /// Replaces the stored rows for a name with the given entries inside one transaction. A
        /// null or empty list returns before any connection is opened.
        /// </summary>
        public void SaveConfig(List<ConfigEntity> listconfig)
        {
            if (listconfig == null || listconfig.Count <= 0)
            {
                return;
            }

            //Xác định connection
            var connection = openConnection();
            // The delete and all the inserts run on this one connection, so they are committed
            // together below.
            var transaction = connection.BeginTransaction();
            //Xóa các config tồn tại
            var sqlDel = "DELETE FROM " + tableName + " WHERE ConfigurationName=?ConfigurationName";
            var cmdDel = connection.CreateCommand();
            cmdDel.CommandText = sqlDel;
            // Only the first entry's name selects the rows to delete. Service passes lists whose
            // entries all share one name.
            cmdDel.Parameters.AddWithValue("?ConfigurationName", listconfig[0].ConfigurationName);

            try
            {
                cmdDel.ExecuteNonQuery();
            }
            catch
            {
                try
                {
                    connection.Close();
                }
                catch { }

                throw new CommonException();
            }

            //Lưu các config mới
            for (int i = 0; i < listconfig.Count; i++)
            {
                Save(listconfig[i], connection);
            }

            // Reached only after every insert has succeeded, because a failing Save throws out of
            // the loop first.
            transaction.Commit();
            connection.Close();
        }
    }
}
