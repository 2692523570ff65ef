/*
 * Reports entering (byte 0 equals 0) or leaving (byte 0 equals 1) run test mode as a single event
 * row.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    public class Event88
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();
            ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
            reportDataModel.RecordCategory = DataTypeEnum.Events;

            // Byte 0 is read with no length check.
            if (rawDataRecord.RecordData[0] == 0)
            {
                reportDataModel.DataContent = "Enter Run Test Mode";
            }
            else if (rawDataRecord.RecordData[0] == 1)
            {
                reportDataModel.DataContent = "Exit Run Test Mode";
            }
            // The row is added for any value of byte 0; for values other than 0 and 1, DataContent
            // is not set here.
            reportDataModels.Add(reportDataModel);

            return reportDataModels;
        }
    }
}
