/*
 * Exception raised when loading data from the remote server fails, carrying a message.
 */
using System;

namespace ALTELIN.DataBase
{
    public class DataLoadFromRemoteServerException : Exception
    {
        public DataLoadFromRemoteServerException(string msg) : base(msg) { }
    }
}
