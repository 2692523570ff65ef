/*
 * Exception derived from ApplicationException, so a handler catching ApplicationException also
 * catches it; it adds no members of its own.
 */
using System;

namespace Renritia.Common
{
    /// <summary>
    /// Summary description for CommunicationErrorException.
    /// </summary>
    public class CommunicationErrorException : ApplicationException
    {
        #region Constructors
        public CommunicationErrorException() : base()
        {
        }
        public CommunicationErrorException(string message) : base(message)
        {
        }
        /// <summary>
        /// Keeps the original exception as InnerException.
        /// </summary>
        public CommunicationErrorException(string message, Exception innerException) : base(message, innerException)
        {
        }
        #endregion
    }
}
