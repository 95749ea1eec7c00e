/*
 * Exception type for MySQLCommand. Its integer ErrorCode defaults to -1 and is set through the int
 * constructor or the property.
 */
using System;

namespace MySQLManager
{
    /// <summary>
    /// Các trường hợp exception
    /// </summary>
    public class MySQLManagerException : Exception
    {
        //Biến mã lỗi
        private int _ErrorCode = -1;

        public int ErrorCode
        {
            get { return _ErrorCode; }
            set { _ErrorCode = value; }
        }

        public MySQLManagerException()
        {
        }

        public MySQLManagerException(int errorcode)
        {
            ErrorCode = errorcode;
        }
    }
}
