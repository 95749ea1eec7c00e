/*
 * Carries one tb_Configuration row between ConfigDAO and Service, with fields named after the
 * table's columns.
 */
namespace MySQLManager.Entities
{
    public class ConfigEntity
    {
        //ConfigurationID
        private int _ConfigurationID = -1;

        /// <summary>
        /// Starts at -1 until it is filled from a row that was read. Save never writes it.
        /// </summary>
        public int ConfigurationID
        {
            get { return _ConfigurationID; }
            set { _ConfigurationID = value; }
        }

        //ConfigurationName
        private string _ConfigurationName = "";

        public string ConfigurationName
        {
            get { return _ConfigurationName; }
            set { _ConfigurationName = value; }
        }

        //ConfigurationValue
        private string _ConfigurationValue = "";

        /// <summary>
        /// When Service saves a long value, each entity holds one piece of at most 60000
        /// characters.
        /// </summary>
        public string ConfigurationValue
        {
            get { return _ConfigurationValue; }
            set { _ConfigurationValue = value; }
        }

        //Description
        private string _Description = "";

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
    }
}
