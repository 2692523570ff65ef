/*
 * Reports an enter-awake event as a single row. It appends the name that
 * SharedReportData.GetCommSources gives for the record's CommSource; the record data is not read.
 */
namespace VELNOLOR.EventsParser
{
    using System.Collections.Generic;
    using Renritia.Common.Reports;
    using Renritia.Common.Reports.Models;

    internal class Event13
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();

            string commSource = string.Empty;
            // A CommSource of 0, or a code missing from the table, leaves the name empty, so
            // DataContent then ends in a bare space.
            if (rawDataRecord.CommSource > 0 && SharedReportData.GetCommSources().ContainsKey(rawDataRecord.CommSource))
            {
                commSource = SharedReportData.GetCommSources()[rawDataRecord.CommSource];
            }

            ReportDataModel model = ADXUtilities.GetReportModelInstance(rawDataRecord);
            model.RecordCategory = DataTypeEnum.Event;
            model.DataContent = ReportEvents.GetVELNOLOREventsList[(byte)VELNOLOREventTypes.EnterAwake] + " " + commSource;
            reportDataModels.Add(model);

            return reportDataModels;
        }
    }
}
