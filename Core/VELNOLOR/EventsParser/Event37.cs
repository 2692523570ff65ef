using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    /// <summary>
    /// Parses the hour meter state event, taking the text straight from the shared hour meter state
    /// table.
    /// </summary>
    class Event37
    {
        /// <summary>
        /// This event gets called whenever there's any a change in hour meter state.
        /// It could be due to either the meter being reset or due to change in reason for running the unit.
        /// </summary>
        /// <param name="rawDataRecord"></param>
        /// <returns></returns>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> lstParsedData = new List<ReportDataModel>();
            Dictionary<byte, string> HourMeters = SharedReportData.GetHourMeterStates();
            // A byte that is not in the table yields an empty list, so an unknown code never
            // throws from the indexer below.
            if (HourMeters.ContainsKey(rawDataRecord.RecordData[0]))
            {
                ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
                reportDataModel.RecordCategory = DataTypeEnum.TextData;
                reportDataModel.DataContent = HourMeters[rawDataRecord.RecordData[0]];
                lstParsedData.Add(reportDataModel);

            }
            return lstParsedData;
        }
    }
}
