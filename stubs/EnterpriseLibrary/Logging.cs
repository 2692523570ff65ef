// Stand-in for Microsoft Enterprise Library Logging (Microsoft.Practices.EnterpriseLibrary.Logging),
// which is not served here: only the members the program calls. Entries go to the program's log
// file, VELNOLOR.log in Renritia.Common.Utilities.LogFolderPath.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public string Title { get; set; } = string.Empty;

        public string Message { get; set; } = string.Empty;

        public ICollection<string> Categories { get; } = new List<string>();

        public TraceEventType Severity { get; set; } = TraceEventType.Information;

        public override string ToString()
        {
            return string.Format("{0} [{1}] {2}: {3}", Severity, string.Join(",", Categories), Title, Message);
        }
    }

    public static class Logger
    {
        private static readonly object _lock = new object();

        public static void Write(object message)
        {
            Append(message?.ToString() ?? string.Empty);
        }

        public static void Write(object message, string category)
        {
            Append(string.Format("[{0}] {1}", category, message));
        }

        /// <summary>
        /// Each call appends one time-stamped line to a single file under a lock, unlike Enterprise
        /// Library's Logger, which hands entries to the trace listeners configured for their
        /// categories.
        /// </summary>
        private static void Append(string line)
        {
            string folder = Renritia.Common.Utilities.LogFolderPath;
            lock (_lock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "VELNOLOR.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "  " + line + Environment.NewLine);
            }
        }
    }
}
