/*
 * Reports a unit mode change from the first record byte, looked up in
 * SharedReportData.GetSystemModes. An empty record, or a code absent from that table, gives no
 * row.
 */
namespace VELNOLOR.EventsParser
{
    using System.Collections.Generic;
    using Renritia.Common;
    using Renritia.Common.Reports;

    internal class Event15
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();

            if (rawDataRecord.RecordData.Length < 1)
            {
                return reportDataModels;
            }

            if (!SharedReportData.GetSystemModes().ContainsKey(rawDataRecord.RecordData[0]))
            {
                return reportDataModels;
            }

            ReportDataModel model = ADXUtilities.GetReportModelInstance(rawDataRecord);
            model.RecordCategory = DataTypeEnum.Event;
            model.DataContent = "Unit Mode";
            // Value keeps the raw code as text and ValueContent holds its mode name, so code 2
            // gives Value "2".
            model.Value = rawDataRecord.RecordData[0].ToString();
            model.ValueContent = SharedReportData.GetSystemModes()[rawDataRecord.RecordData[0]];
            reportDataModels.Add(model);

            return reportDataModels;
        }
    }
}
