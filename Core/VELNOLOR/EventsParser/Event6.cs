/*
 * Reports that communications were established, appending the name of the record's comm source. An
 * entry is produced only when that source is known.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    /// <summary>
    /// Communications established with
    /// </summary>
    public class Event6
    {
        /// <summary>
        /// Communications established with 
        /// </summary>
        /// <param name="rawDataRecord"></param>
        /// <returns></returns>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> lstParsedData = new List<ReportDataModel>();
            // An empty record yields no entry, even though none of its bytes are read.
            if (rawDataRecord.RecordData.Length != 0)
            {
                string commSource = string.Empty;
                // Source 0 is never looked up. Otherwise the shared table is fetched twice, once
                // to test the key and once to read the name.
                if (rawDataRecord.CommSource > 0 && SharedReportData.GetCommSources().ContainsKey(rawDataRecord.CommSource))
                {
                     commSource = SharedReportData.GetCommSources()[rawDataRecord.CommSource];
                }
                      

                // An unknown or zero CommSource leaves commSource empty, so no entry is produced at all.
                if (commSource != string.Empty)
                {
                    ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
                    reportDataModel.RecordCategory = DataTypeEnum.TextData;
                    // The text is the event list's entry for 6, then a space, then the source
                    // name.
                    reportDataModel.DataContent = ReportEvents.GetVELNOLOREventsList[6] + " " + commSource;
                    lstParsedData.Add(reportDataModel);
                }
            }
            return lstParsedData;
        }


    }

}
