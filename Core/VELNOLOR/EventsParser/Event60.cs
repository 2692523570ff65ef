/*
 * Reports why the unit is starting. Byte 0 selects a reason text from a static table, and for
 * codes 1 to 3 a four-byte float taken from bytes 1 to 4 is appended to it. Codes missing from the
 * table, such as 11, produce no entry.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    public class Event60
    {
        /// <summary>
        /// This table is shared by all calls, and Initialize assigns it before every lookup.
        /// </summary>
        static Dictionary<byte, string> reasonForUnitStarting;

        private static void Initialize()
        {
            // The early return is taken only when the table exists and is empty. In every other
            // case, including after the table has been filled, it is rebuilt.
            if (reasonForUnitStarting != null && reasonForUnitStarting.Count <= 0)
                return;

            reasonForUnitStarting = new Dictionary<byte, string> {
                {0,"Invalid"},
                {1, "Air Temperature Has Reached Re-start Limit of : "},
                {2, "Battery Voltage is "},
                {3, "Coolant Temperature is "},
                {4, "Unit Mode Change to Continuous Run"},
                {5, "Active Alarms Reset"},
                {6, "by Timer1"},
                {7, "by Timer2"},
                {8, "Cold Start"},
                {9, "Battery Monitored"},
                {10, "Pretrip Started"},
                {12, "Manual Regenration Initiated"},
            };
        }

        /// <summary>
        /// It is used when unit is starting, this event arrives before the unit starts
        /// </summary>
        /// <param name="rawDataRecord"></param>
        /// <returns></returns>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            Initialize();

            List<ReportDataModel> lstParsedData = new List<ReportDataModel>();
            if (rawDataRecord.RecordData.Length != 0)
            {
                // Code 0 is in the table, so it yields an entry whose value reads Invalid.
                if (reasonForUnitStarting.ContainsKey(rawDataRecord.RecordData[0]))
                {
                    ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
                    reportDataModel.RecordCategory = DataTypeEnum.TextData;
                    reportDataModel.DataContent = ReportEvents.GetVELNOLOREventsList[60];
                    reportDataModel.ValueContent = reasonForUnitStarting[rawDataRecord.RecordData[0]];

                    //For the first 3 cases add the parameter to the list
                    if (rawDataRecord.RecordData[0] == 1
                        || rawDataRecord.RecordData[0] == 2
                        || rawDataRecord.RecordData[0] == 3)
                    {
                        byte[] parameterData = new byte[4];
                        // Codes 1 to 3 need at least five bytes, otherwise Array.Copy throws. For
                        // code 2 with a float of 12.5, the value reads Battery Voltage is 12.5.
                        Array.Copy(rawDataRecord.RecordData, 1, parameterData, 0, 4);

                        float parameter = BitConverter.ToSingle(parameterData, 0);

                        reportDataModel.ValueContent += string.Format(Utilities.culture, "{0:0.0}", parameter);
                    }


                    lstParsedData.Add(reportDataModel);
                }
            }
            return lstParsedData;
        }
    }
}
