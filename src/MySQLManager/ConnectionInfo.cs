/*
 * Holds the server, login, database and port values that MySQLCommand and Service turn into MySQL
 * connection strings.
 */
namespace MySQLManager
{
    /// <summary>
    /// Thông tin kết nối
    /// </summary>
    public class ConnectionInfo
    {
        public ConnectionInfo()
        {
        }

        /// <summary>
        /// Sets the four text values through their properties, while Port keeps its default of
        /// 3306.
        /// </summary>
        public ConnectionInfo(string datasource, string userId, string password, string database)
        {
            DataSource = datasource;
            UserId = userId;
            Password = password;
            Database = database;
        }

        //Tên hoặc user của server
        private string _DataSource = "";

        /// <summary>
        /// Written as the Data Source entry of the connection string. Every text field starts as an
        /// empty string rather than null.
        /// </summary>
        public string DataSource
        {
            get { return _DataSource; }
            set { _DataSource = value; }
        }

        //Tên đăng nhập database
        private string _UserId = "";

        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        //Mật khẩu database
        private string _Password = "";

        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        //'Tên database
        private string _Database = "";

        /// <summary>
        /// Left out of the string built by MySQLCommand.getStringConnectionWithoutDatabase, so it
        /// may name a database that does not exist yet.
        /// </summary>
        public string Database
        {
            get { return _Database; }
            set { _Database = value; }
        }

        //Port
        private int _Port = 3306;

        /// <summary>
        /// Defaults to 3306, the standard MySQL port, when no value is set.
        /// </summary>
        public int Port
        {
            get { return _Port; }
            set { _Port = value; }
        }
    }
}
