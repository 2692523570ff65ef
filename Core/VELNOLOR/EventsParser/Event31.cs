/*
 * Reports a diagnostic mode event as one row: "Diagnostic Mode : " followed by the mode name
 * chosen by the first data byte.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    class Event31
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();

            Dictionary<byte, string> diagnosticModes = new Dictionary<byte, string>()
                {
                    {0,"Cool - High Speed Unloaded"},
                    {1,"Heat - High Speed Unloaded"},
                    {2,"Defrost"},
                    {3,"Pulsed Cool - Low Speed Unloaded"},
                    {4,"Pulsed Heat - Low Speed Unloaded"}
                };
            // Only codes 0 to 4 are known, and any other code gives an empty list. For example, 2
            // gives "Diagnostic Mode : Defrost". The table is rebuilt on every call.
            if (diagnosticModes.ContainsKey(rawDataRecord.RecordData[0]))
            {
                ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
                dataModel.RecordCategory = DataTypeEnum.EventsData;
                dataModel.DataContent = "Diagnostic Mode : " + diagnosticModes[rawDataRecord.RecordData[0]];
                dataCollector.Add(dataModel);
            }
            return dataCollector;
        }
    }
}
