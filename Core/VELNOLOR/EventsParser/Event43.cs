using System;
using System.Linq;
using System.Text;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    /// <summary>
    /// Returns Field Test Installation Status
    /// </summary>
    public class Event43
    {
        /// <summary>
        /// Returns Field Test Installation Status
        /// </summary>
        /// <param name="length"></param>
        /// <param name="eventData"></param>
        /// <param name="strOutput"></param>
        public static void ParseEvent(int length, byte[] eventData, out string strOutput)
        {
            StringBuilder sbOutput = new StringBuilder();
            try
            {

                sbOutput.Append("Field Test Installation");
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
