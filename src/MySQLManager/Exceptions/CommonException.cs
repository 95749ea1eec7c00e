/*
 * ConfigDAO throws this for database failures. ErrorCode stays -1 unless the int constructor sets
 * it.
 */
using System;

namespace MySQLManager.Exceptions
{
    public class CommonException : Exception
    {
        public CommonException()
        {
        }

        //Biến mã lỗi
        private int _ErrorCode = -1;

        public int ErrorCode
        {
            get { return _ErrorCode; }
            set { _ErrorCode = value; }
        }

        public CommonException(int errorcode)
        {
            ErrorCode = errorcode;
        }
    }
}
