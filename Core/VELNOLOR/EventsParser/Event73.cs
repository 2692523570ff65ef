/*
 * Maps byte 0 of an event-73 record to one of four regeneration messages and returns it as a
 * single row. An unknown code gives an empty list, with no header row.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    public class Event73
    {
        private static Dictionary<byte, string> regenerationEvents;

        private static void Initialize()
        {
            // The table is recreated on every call, unlike Event71, which keeps it once filled.
            regenerationEvents = new Dictionary<byte, string>(4)
            {
                { 0,"EES Entering Startup Mode" },
                { 1,"EES Entering Regeneration Mode" },
                { 2,"EES Regeneration Completed" },
                { 3,"EES Service Mode" }
            };
        }

        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            Initialize();
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();

            // No length check happens before byte 0 is read.
            if (regenerationEvents.ContainsKey(rawDataRecord.RecordData[0]))
            {
                var evnt = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                evnt.RecordCategory = DataTypeEnum.Events;
                evnt.DataContent = regenerationEvents[rawDataRecord.RecordData[0]];
                reportDataModels.Add(evnt);
            }
            return reportDataModels;
        }
    }
}
