/*
 * Contract for reading and storing the license key kept in the configuration table.
 */
using MySQLManager.Entities;

namespace MySQLManager.Services
{
    public interface IService
    {
        string SelectLicenseKey();

        void InsertLicenseKey(ConfigEntity entity);

        void InsertLicenseKey(string sKey);
    }
}
