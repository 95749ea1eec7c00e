/*
 * Entry point for getting DAOs. getDAOFactory always returns a DAOFactory bound to the given
 * connection string.
 */
using MySQLManager.DAOs;

namespace MySQLManager.Factories
{
    public abstract class AbstractDAOFactory
    {
        public abstract IConfigDAO createConfigDAO();

        public static AbstractDAOFactory getDAOFactory(string connectionString)
        {
            return new DAOFactory(connectionString);
        }
    }
}
