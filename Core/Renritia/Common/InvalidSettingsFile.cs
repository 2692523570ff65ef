/*
 * Declares several exception types, all derived from ApplicationException, that differ only in
 * name and in which constructors they offer. A handler can tell the failures apart by catching the
 * specific type.
 */
using System;

namespace Renritia.Common
{
    public class InvalidSettingsFile : ApplicationException
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public InvalidSettingsFile() : base()
        {
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        public InvalidSettingsFile(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public InvalidSettingsFile(string message, Exception innerException) : base(message, innerException)
        {
        }
        #endregion
    }

    /// <summary>
    /// Requires a message; there is no parameterless or inner-exception form.
    /// </summary>
    public class UnknownModelNumber : ApplicationException
    {
        public UnknownModelNumber(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Only a parameterless constructor, so the message is the base class's default text and no
    /// inner exception can be attached. ParseFailedButTypeKnown below has the same single
    /// constructor.
    /// </summary>
    public class ParseInputFileFailed : ApplicationException
    {
        public ParseInputFileFailed()
        {
        }

    }
    public class ParseFailedButTypeKnown : ApplicationException
    {
        public ParseFailedButTypeKnown()
        {
        }

    }

    public class IncrementsNotFound : ApplicationException
    {
        public IncrementsNotFound()
        {
        }
        public IncrementsNotFound(string message) : base(message)
        {
        }
        public IncrementsNotFound(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
