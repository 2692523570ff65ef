/*
 * Reports a DPF state transition, reading the first two record bytes as the old and new state
 * codes and naming them through a table of six states. The table is created on the first parse
 * call and kept in a static field for later calls. A record under two bytes, or either code
 * outside 0 to 5, gives an empty list.
 */
namespace VELNOLOR.EventsParser
{
    using System.Collections.Generic;
    using Renritia.Common;
    using Renritia.Common.Reports;
    using Renritia.Common.Reports.Models;

    internal class Event111
    {
        private static Dictionary<byte, string> dpfStateChange;
        private static void Initialize()
        {
            // The table is rebuilt when it is missing or empty, so a cleared table is restored on
            // the next call.
            if (Event111.dpfStateChange == null || Event111.dpfStateChange.Count <= 0)
            {
                Event111.dpfStateChange = new Dictionary<byte, string>
                {
                    { 0, "Standby" },
                    { 1, "Regen Soon" },
                    { 2, "Regen Now" },
                    { 3, "Regenning" },
                    { 4, "Regen Done" },
                    { 5, "Regen Aborted" }
                };
            }
        }

        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();
            
            if (rawDataRecord.RecordData.Length < 2)
            {
                return reportDataModels;
            }

            Initialize();

            // Both codes must be known before any row is made; {1, 3} gives "DPF State Changed
            // From Regen Soon to Regenning".
            if (Event111.dpfStateChange.ContainsKey(rawDataRecord.RecordData[0]) && Event111.dpfStateChange.ContainsKey(rawDataRecord.RecordData[1]))
            {
                string fromStateValue = Event111.dpfStateChange[rawDataRecord.RecordData[0]];
                string toStateValue = Event111.dpfStateChange[rawDataRecord.RecordData[1]];

                ReportDataModel model = ADXUtilities.GetReportModelInstance(rawDataRecord);
                model.RecordCategory = DataTypeEnum.Event;
                model.DataContent = "DPF State Changed From " + fromStateValue + " to " + toStateValue;
                reportDataModels.Add(model);
            }

            return reportDataModels;
        }
    }
    public class Event112
    {
        public static void ParseEvent(int length, byte[] eventData, out string strOutput)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strOutput = strBuilder.ToString();
        }
    }

    public class Event113
    {
        public static void ParseEvent(int length, byte[] eventData, out string strOutput)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strOutput = strBuilder.ToString();
        }
    }
}
