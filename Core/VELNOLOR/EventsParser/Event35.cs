/*
 * Reports an alarm-clear event as one row naming what was cleared and from where, using the first
 * data byte as a code. The code table lives in a static dictionary that Initialize builds on first
 * use. ParseEvent calls Initialize before each lookup.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    public class Event35
    {
        /// <summary>
        /// Shared by all calls. A null or empty table means it has not been built yet.
        /// </summary>
        private static Dictionary<byte, string> resetSourceTypes;

        /// <summary>
        /// Initialize the details
        /// </summary>
        private static void Initialize()
        {
            // Returns early once the table has entries, so it is built only once.
            if (null != resetSourceTypes && resetSourceTypes.Count > 0)
            {
                return;
            }

            resetSourceTypes = new Dictionary<byte, string>()
            {
                {0,"Active Alarm List cleared by keypad" },
                {1, "All Alarms Cleared by keypad"},
                {2, "Active Alarm List cleared by PC" },
                {3,"All Alarms Cleared by PC"},
                {4,"Active Alarm List cleared by Remote Display"},
                {5 , "All Alarms cleared by Remote Display"},
                {6 , "Active Alarm List cleared by Satellite"},
                {7 , "All Alarms cleared by Satellite"},
                {8 , "Active Alarm List cleard by Unknown Source"},
                {9 , "All Alarms Cleared by Unknown Source entered"}
            };
        }

        /// <summary>
        /// Parse the data
        /// </summary>
        /// <param name="rawDataRecord"></param>
        /// <returns></returns>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();
            Initialize();
            // Codes 0 to 9 are known, and any other code gives an empty list. For example, 3 gives
            // "All Alarms Cleared by PC".
            if(resetSourceTypes.ContainsKey(rawDataRecord.RecordData[0]))
            {

            ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
            dataModel.RecordCategory = DataTypeEnum.EventsData;
            dataModel.DataContent = resetSourceTypes[rawDataRecord.RecordData[0]];
            dataCollector.Add(dataModel);
            }
            return dataCollector;
           
        }
    }
}
