/*
 * Reports an evacuation mode change as one row, chosen by the first data byte: 0 means entered and
 * 1 means exited.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    class Event34
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();
            string eventData  = string.Empty;

            // The first byte is read without a length check, so the record must hold at least one
            // byte.
            if (rawDataRecord.RecordData[0] == 0)
            {
                eventData = "Entered Evacuation Mode";
            }
            else if (rawDataRecord.RecordData[0] == 1)
            {
                eventData = "Exited Evacuation Mode";
            }
            // Any other byte leaves eventData empty, so no row is added and the list comes back
            // empty.
            if(eventData != string.Empty)
            {
                ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
                dataModel.DataContent = eventData;
                dataModel.RecordCategory = DataTypeEnum.EventsData;
                dataCollector.Add(dataModel);
            }

            return dataCollector;   
        }
    }
}
