using System;
using System.Linq;
using System.Text;

namespace VELNOLOR.EventsParser
{
    /// <summary>
    /// Used whenever NVD (Nonvolatile data) is being tested at start up
    /// </summary>
    public class Event54
    {
        /// <summary>
        /// Used whenever NVD (Nonvolatile data) is being tested at start up
        /// </summary>
        /// <param name="length"></param>
        /// <param name="eventData"></param>
        /// <param name="strOutput"></param>
        public static void ParseEvent(int length, byte[] eventData, out string strOutput)
        {
            StringBuilder sbOutput = new StringBuilder();
            try
            {
                sbOutput.Append("NVD Startup Diagnostic");
            }
            catch (Exception )
            {
                sbOutput.Clear();
                throw;
            }
            strOutput = sbOutput.ToString();
        }
    }
}
