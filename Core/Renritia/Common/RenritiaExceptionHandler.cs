/*
 * Writes an exception's message and stack trace to the Enterprise Library logger as one
 * error-severity entry, and falls back to a fixed plain message if that write throws.
 */
using System;

using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Renritia.Common
{
    public class RenritiaExceptionHandler
    { 
        public static void LogExceptions(Exception exception)
        {
            string errMessage = exception.Message;
            string stackTrace = exception.StackTrace;
            var log = new LogEntry();
            log.Message = errMessage + ", Stack Trace: " + stackTrace;
            log.Title = "TRU Tech";
            log.Severity = System.Diagnostics.TraceEventType.Error;
            try
            {
                Logger.Write(log);
            }
            catch (Exception)
            {
                // Any exception thrown by this fallback write goes on to the caller.
                Logger.Write("Exception while logging exception");
            }
        }

    }
}
