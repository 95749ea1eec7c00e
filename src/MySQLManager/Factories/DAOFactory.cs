/*
 * Keeps the connection string and hands it to each new ConfigDAO, so every DAO from one factory
 * targets the same database.
 */
using MySQLManager.DAOs;

namespace MySQLManager.Factories
{
    internal class DAOFactory : AbstractDAOFactory
    {
        private string connectString = "";

        public DAOFactory(string connectionString)
        {
            connectString = connectionString;
        }

        public override IConfigDAO createConfigDAO()
        {
            return new ConfigDAO(connectString);
        }
    }
}
