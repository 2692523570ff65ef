using System;
using System.Linq;
using System.Text;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    /// <summary>
    /// Returns Hour Meters Set status
    /// </summary>
    public class Event44
    {
        /// <summary>
        /// Returns Hour Meters Set status
        /// </summary>
        /// <param name="length"></param>
        /// <param name="eventData"></param>
        /// <param name="strOutput"></param>
        public static void ParseEvent(int length, byte[] eventData, out string strOutput)
        {
            StringBuilder sbOutput = new StringBuilder();
            try
            {

                sbOutput.Append("Hour Meters Set");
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
