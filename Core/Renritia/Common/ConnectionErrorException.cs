/*
 * Exception derived from ApplicationException, so a handler catching ApplicationException also
 * catches it; it adds no members of its own.
 */
using System;


namespace Renritia.Common
{
    /// <summary>
    /// Summary description for ConnectionErrorException.
    /// </summary>
    public class ConnectionErrorException : ApplicationException
    {
        #region Constructors
        public ConnectionErrorException() : base()
        {
        }
        public ConnectionErrorException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Keeps the original exception as InnerException.
        /// </summary>
        public ConnectionErrorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        #endregion
    }
}
