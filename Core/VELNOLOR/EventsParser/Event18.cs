/*
 * Turns a data-retrieval event record into one report row. The row's text names the retrieval
 * type, taken from the record's first byte, and, when known, the communication source. Both
 * lookups use SharedReportData tables, and an unknown code leaves its part of the text empty
 * instead of dropping the row.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    class Event18
    {
        /// <summary>
        /// Parse the data
        /// </summary>
        /// <param name="rawDataRecord"></param>
        /// <returns></returns>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();
            string dataRetTypeString = string.Empty;
            if(SharedReportData.GetDataRetrievalTypes().ContainsKey(rawDataRecord.RecordData[0]))
            {
                dataRetTypeString = SharedReportData.GetDataRetrievalTypes()[rawDataRecord.RecordData[0]];
            }
            string commSourceString = string.Empty;
            // A CommSource of 0 counts as no source, so no suffix is added. The leading space lets
            // the suffix join the type text directly.
            if(rawDataRecord.CommSource > 0 && SharedReportData.GetCommSources().ContainsKey(rawDataRecord.CommSource))
            {
                commSourceString = " " + SharedReportData.GetCommSources()[rawDataRecord.CommSource];
            }

            ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
            dataModel.RecordCategory = DataTypeEnum.EventsData;
            dataModel.DataContent = "Data Retrieval of " + dataRetTypeString + commSourceString;
            dataCollector.Add(dataModel);
            return dataCollector;
        }
    }
}
