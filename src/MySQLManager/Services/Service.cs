/*
 * Stores and reads a license key as rows named LicenseKey in the configuration table, going
 * through AbstractDAOFactory and ConfigDAO. The connection string is built once, in the
 * constructor. Saving cuts the key into pieces of up to 60000 characters, stores one row per
 * piece, and replaces all earlier rows under that name. Reading concatenates the stored pieces
 * back into one string.
 */
using MySQLManager.DAOs;
using MySQLManager.Entities;
using MySQLManager.Factories;
using System;
using System.Collections.Generic;

namespace MySQLManager.Services
{
    public class Service : IService
    {
        private string connectString = "";
        private string LicenseKeyConfigName = "LicenseKey";

        /// <summary>
        /// The connection string is fixed at construction, so later changes to connectInfo do not
        /// reach this service.
        /// </summary>
        public Service(ConnectionInfo connectInfo)
        {
            connectString = getStringConnection(connectInfo);
        }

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
        /// Lấy khóa license
        /// </summary>
        /// <returns>Khóa Activation license</returns>
        public string SelectLicenseKey()
        {
            IConfigDAO configDAO = (AbstractDAOFactory.getDAOFactory(connectString)).createConfigDAO();
            List<ConfigEntity> lsConfig = configDAO.SelectConfigByName(LicenseKeyConfigName);
            string ret = "";
            // Joins the values of every LicenseKey row in the order the reader returns them. No
            // rows gives an empty string.
            for (int i = 0; i < lsConfig.Count; i++)
            {
                ret += lsConfig[i].ConfigurationValue;
            }
            return ret;
        }

        /// <summary>
        /// Lưu khóa license
        /// </summary>
        /// <param name="sKey"></param>
        public void InsertLicenseKey(string sKey)
        {
            // Wraps a raw key in an entity named LicenseKey with the description Updated, then
            // saves it through the entity overload.
            ConfigEntity config = new ConfigEntity();
            config.ConfigurationName = LicenseKeyConfigName;
            config.ConfigurationValue = sKey;
            config.Description = "Updated";
            InsertLicenseKey(config);
        }

        /// <summary>
        /// Lưu khóa license
        /// </summary>
        /// <param name="entity"></param>
        public void InsertLicenseKey(ConfigEntity entity)
        {
            try
            {
                // A null entity returns without touching the database. Any failure below is
                // rethrown unchanged to the caller.
                if (entity == null)
                {
                    return;
                }

                List<ConfigEntity> lsConfig = new List<ConfigEntity>();
                ConfigEntity cnf = null;
                string v = "";
                string sValue = entity.ConfigurationValue;
                // Splits the value into chunks of 60000 characters. For example, a
                // 130000-character key gives rows of 60000, 60000 and 10000 characters. An empty
                // value produces no rows, and SaveConfig then returns without deleting the old
                // ones.
                while (sValue != "")
                {
                    if (sValue.Length <= 60000)
                    {
                        v = sValue;
                        sValue = "";
                    }
                    else
                    {
                        v = sValue.Substring(0, 60000);
                        sValue = sValue.Substring(60000);
                    }

                    cnf = new ConfigEntity();
                    cnf.ConfigurationName = entity.ConfigurationName;
                    cnf.ConfigurationValue = v;
                    cnf.Description = entity.Description;
                    lsConfig.Add(cnf);
                }

                IConfigDAO configDAO = (AbstractDAOFactory.getDAOFactory(connectString)).createConfigDAO();
                configDAO.SaveConfig(lsConfig);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
