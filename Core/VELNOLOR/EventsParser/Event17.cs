/*
 * Builds a single Main Power On row stamped with the record's time. The record data is never read,
 * so any length, including empty, gives the same one row.
 */
namespace VELNOLOR.EventsParser
{
    using System.Collections.Generic;
    using Renritia.Common;
    using Renritia.Common.Reports;

    /// <summary>
    /// Power On Event
    /// </summary>
    public class Event17
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();
            ReportDataModel model = ADXUtilities.GetReportModelInstance(rawDataRecord);
            model.RecordCategory = DataTypeEnum.Event;
            model.DataContent = "Main Power On";
            reportDataModels.Add(model);
            return reportDataModels;
        }
    }
}
