/*
 * Contract for reading configuration rows by name and replacing them in bulk.
 */
using MySQLManager.Entities;
using System.Collections.Generic;

namespace MySQLManager.DAOs
{
    public interface IConfigDAO
    {
        List<ConfigEntity> SelectConfigByName(string configName);

        void SaveConfig(List<ConfigEntity> listconfig);
    }
}
