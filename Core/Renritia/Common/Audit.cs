/*
 * Holds one audit record of five values (operation, message, user name, type and a timestamp),
 * each readable and writable through a property. AuditHandler.AuditLog(Audit) consumes it: it puts
 * AuditOperation in the log entry title and folds the other four into the message text. A record
 * can be filled at construction or one property at a time afterwards.
 */
using System;

namespace Renritia.Common
{
    /// <summary>
    /// Summary description for Audit.
    /// </summary>
    public sealed class Audit
    {
        #region Private Variables
        /// <summary>
        /// The string fields start as empty strings, so a record built with the parameterless
        /// constructor logs blank text rather than null.
        /// </summary>
        private string auditOperation = string.Empty;
        private string auditMessage = string.Empty;
        private string auditUserName = string.Empty;
        private string auditType = string.Empty;
        /// <summary>
        /// DateTime.Now is read in local time when the object is created, so a record logged later
        /// still carries its creation time unless AuditUpdatedOn is set.
        /// </summary>
        private DateTime auditUpdatedOn = DateTime.Now;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public Audit()
        {

        }

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        public Audit(string auditOperation, string auditMessage, string auditUserName, string auditType, DateTime auditUpdatedOn)
        {
            // Each argument is stored as given with no null check, so a null passed here replaces
            // the empty-string default.
            this.auditOperation = auditOperation;
            this.auditMessage = auditMessage;
            this.auditUserName = auditUserName;
            this.auditType = auditType;
            this.auditUpdatedOn = auditUpdatedOn;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Audit Operation
        /// </summary>
        public string AuditOperation
        {
            get
            {
                return this.auditOperation;
            }
            set
            {
                this.auditOperation = value;
            }
        }

        /// <summary>
        /// Audit Message
        /// </summary>
        public string AuditMessage
        {
            get
            {
                return this.auditMessage;
            }
            set
            {
                this.auditMessage = value;
            }
        }

        /// <summary>
        /// Audit User Name
        /// </summary>
        public string AuditUserName
        {
            get
            {
                return this.auditUserName;
            }
            set
            {
                this.auditUserName = value;
            }
        }

        /// <summary>
        /// Audit Type
        /// </summary>
        public string AuditType
        {
            get
            {
                return this.auditType;
            }
            set
            {
                this.auditType = value;
            }
        }

        /// <summary>
        /// Audit Updated On
        /// </summary>
        public DateTime AuditUpdatedOn
        {
            get
            {
                return auditUpdatedOn;
            }
            set
            {
                auditUpdatedOn = value;
            }
        }
        #endregion
    }
}
