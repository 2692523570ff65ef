/*
 * Reports a component test mode as one row when the first data byte is a key of
 * SharedReportData.GetComponentTestOptions. The option text follows "Component Test Mode : ".
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    class Event32
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();

            // Unknown codes give an empty list rather than a row with a blank mode.
            if (SharedReportData.GetComponentTestOptions().ContainsKey(rawDataRecord.RecordData[0]))
            {
                ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
                dataModel.RecordCategory = DataTypeEnum.EventsData;
                dataModel.DataContent = "Component Test Mode : " + SharedReportData.GetComponentTestOptions()[rawDataRecord.RecordData[0]];
                dataCollector.Add(dataModel);
            }
                return dataCollector;
        }
    }
}
