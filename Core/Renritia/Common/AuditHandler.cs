using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Renritia.Common
{
    /// <summary>
    /// Summary description for AuditHandler.
    /// </summary>
    public sealed class AuditHandler
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        private AuditHandler()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Add Audit trace message to messages
        /// </summary>
        /// <param name="message">String,The Audit message to be audited</param>
        public static void Trace(string message)
        {
        }

        /// <summary>
        /// Logs the AuditLogEntry to the log persistence container
        /// </summary>
        /// <param name="auditOperation">AuditOperation to be added to the persistence container.</param>
        /// <param name="privilegeId">int,PrivilegeId to be added to the persistence container.</param>
        public static void AuditLog(string auditOperation, int privilegeId)
        {
            LogEntry entryAuditLog = new LogEntry();

            // The privilege id goes into Title as decimal text, e.g. 23 for
            // Privileges.AuditManagement. The operation text goes into Message.
            entryAuditLog.Title = privilegeId.ToString();
            entryAuditLog.Message = auditOperation;

            // Only listeners mapped to the "Audit" category in the logging configuration receive
            // this entry.
            entryAuditLog.Categories.Add("Audit");

            Logger.Write(entryAuditLog);
        }

        /// <summary>
        /// Logs the errorMessage to the log persistence container
        /// </summary>
        /// <param name="errorMessage">errorMessage to be added to the persistence container.</param>
        public static void LogError(string errorMessage)
        {
            // Null or empty messages are dropped and nothing is written.
            if (!String.IsNullOrEmpty(errorMessage))
            {
                // Written under the "Debug" category, so it reaches only listeners configured for
                // that category.
                Logger.Write(errorMessage, "Debug");
            }
        }

        /// <summary>
        /// Logs the Audit entry to the Log Entry
        /// </summary>
        /// <param name="audit">Audit,the data to log in the persistence container</param>
        public static void AuditLog(Audit audit)
        {
            // A null audit is ignored without any error.
            if (audit != null)
            {
                LogEntry entryAuditLog = new LogEntry();
                entryAuditLog.Title = audit.AuditOperation;
                entryAuditLog.Message = string.Format("{0} (User: {1}, Type: {2}, Updated: {3})", audit.AuditMessage, audit.AuditUserName, audit.AuditType, audit.AuditUpdatedOn);
                entryAuditLog.Categories.Add("Audit");
                Logger.Write(entryAuditLog);
            }
        }
        #endregion
    }
}
