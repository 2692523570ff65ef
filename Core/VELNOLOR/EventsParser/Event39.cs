using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    /// <summary>
    /// Returns value of the number of setings that have been loaded
    /// </summary>
    public class Event39
    {
        /// <summary>
        /// This event gets called whenever there is a configuration change.
        /// </summary>
        /// <param name="rawDataRecord"></param>
        /// <returns></returns>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> lstParsedData = new List<ReportDataModel>();
            // Guards the read of RecordData[0] below. A zero-length record returns an empty list
            // instead of throwing.
            if (rawDataRecord.Length < 1)
            {
                return lstParsedData;
            }
            string reportContent = rawDataRecord.RecordData[0].ToString();

            ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
            reportDataModel.RecordCategory = DataTypeEnum.TextData;
            // The count is the raw byte value in decimal. For example, byte 3 gives "3 Intellisets
            // Loaded from USB Drive".
            reportDataModel.DataContent = reportContent +" Intellisets Loaded from USB Drive" ;
            lstParsedData.Add(reportDataModel);

            return lstParsedData;
        }
    }
}
