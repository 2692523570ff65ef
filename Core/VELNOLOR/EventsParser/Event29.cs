/*
 * Emits one events row with the fixed text "Data Recorder Wake Up" for any record. The data bytes
 * are not read, and the row's other fields come from ADXUtilities.GetReportModelInstance.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    class Event29
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();
            ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
            dataModel.RecordCategory = DataTypeEnum.EventsData;
            dataModel.DataContent = "Data Recorder Wake Up";
            dataCollector.Add(dataModel);

            return dataCollector;
        }
    }
}
