/*
 * Writes the fixed text "Sensor Logging Changed" to strOutput through a StringBuilder. If
 * appending throws, the builder is cleared and the exception is rethrown to the caller.
 */
using System;
using System.Linq;
using System.Text;

namespace VELNOLOR.EventsParser
{
    public class Event28
    {
        public static void ParseEvent(int length, byte[] eventData, out string strOutput)
        {
            StringBuilder strBuilder = new StringBuilder();

            try
            {
                strBuilder.Append("Sensor Logging Changed");
            }
            catch (Exception)
            {
                strBuilder.Clear();
                throw;
            }

            strOutput = strBuilder.ToString();
        }
    }
}
