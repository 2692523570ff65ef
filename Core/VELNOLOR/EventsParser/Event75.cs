/*
 * Emits one fixed "EES Manual Regeneration Initiated" row for event 75 and never reads the record
 * data, so the payload has no effect on the output.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    class Event75
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();
            ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
            reportDataModel.RecordCategory = DataTypeEnum.Events;
            reportDataModel.DataContent = "EES Manual Regeneration Initiated";
            reportDataModels.Add(reportDataModel);
            return reportDataModels;
        }
    }
}
