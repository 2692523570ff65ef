/*
 * Appends timestamped lines to one text file under Utilities.LogFolderPath, and DeleteLogFile
 * removes that file when it exceeds 3 MB. WriteLog does nothing unless
 * Utilities.blnIsConnectionAuditEnabled is true, while DeleteLogFile ignores that flag.
 */
using System;
using System.IO;

namespace Renritia.Common
{
    public class CANLogger
    {
        /// <summary>
        /// writes the message to the log file
        /// </summary>
        public static void WriteLog(string logMessage)
        {
            string strLogFileWithPath = Utilities.LogFolderPath + System.IO.Path.DirectorySeparatorChar + "WelveViaLog.txt";
            if (Utilities.blnIsConnectionAuditEnabled)
            {
                if (!System.IO.Directory.Exists(Utilities.LogFolderPath))
                    System.IO.Directory.CreateDirectory(Utilities.LogFolderPath);

                // Creating and closing the empty file first releases its handle before the
                // StreamWriter opens it for appending.
                if (!System.IO.File.Exists(strLogFileWithPath))
                    System.IO.File.Create(strLogFileWithPath).Close();

                try
                {
                    using (StreamWriter ioWriter = new StreamWriter(strLogFileWithPath, true))
                    {
                        // Each line is month/day/year, a 12-hour time with milliseconds and AM or
                        // PM, two spaces, then the message.
                        ioWriter.WriteLine(string.Format("{0}  {1}", DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt"), logMessage));
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// delete connection log file once it is larger than 3 MB
        /// </summary>
        public static void DeleteLogFile()
        {
            string strLogFileWithPath = Utilities.LogFolderPath + System.IO.Path.DirectorySeparatorChar + "WelveViaLog.txt";
            if (System.IO.File.Exists(strLogFileWithPath))
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(strLogFileWithPath);
                // Bytes divided by 1,048,576 give megabytes: 3,670,016 bytes is 3.5 and is
                // deleted, while exactly 3,145,728 bytes is 3.0 and is kept.
                double fileSizeMB = fi.Length / 1048576.0;
                if (fileSizeMB > 3)
                    System.IO.File.Delete(strLogFileWithPath);
            }
        }
    }
}
