using System;

namespace Renritia.Common
{
    /// <summary>
    /// Summary description for InvalidIntellisetNameException.
    /// </summary>
    public class InvalidIntellisetNameException : ApplicationException
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public InvalidIntellisetNameException() : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public InvalidIntellisetNameException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public InvalidIntellisetNameException(string message, Exception innerException) : base(message, innerException)
        {
        }
        #endregion
    }
}
