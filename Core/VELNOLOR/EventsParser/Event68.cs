using System;
using System.Linq;
using System.Text;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    /// <summary>
    /// This event is logged whenever a unit enter into configuration mode.
    /// </summary>
    public class Event68
    {
        /// <summary>
        /// This event is logged whenever a unit enter into configuration mode.
        /// </summary>
        /// <param name="length"></param>
        /// <param name="eventData"></param>
        /// <param name="strOutput"></param>
        public static void ParseEvent(int length, byte[] eventData, out string strOutput)
        {
            StringBuilder sbOutput = new StringBuilder();
            try
            {

                sbOutput.Append("Config Mode Event");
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
