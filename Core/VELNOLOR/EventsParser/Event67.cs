using System;
using System.Linq;
using System.Text;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    /// <summary>
    /// This event will be logged whenever the Unit Manager enters to Engineering mode.
    /// </summary>
    public class Event67
    {
        /// <summary>
        /// This event will be logged whenever the Unit Manager enters to Engineering mode.
        /// </summary>
        /// <param name="length"></param>
        /// <param name="eventData"></param>
        /// <param name="strOutput"></param>
        public static void ParseEvent(int length, byte[] eventData, out string strOutput)
        {
            StringBuilder sbOutput = new StringBuilder();
            try
            {

                sbOutput.Append("Engineering Event");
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
