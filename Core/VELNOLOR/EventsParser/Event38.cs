/*
 * Maps the pumpdown state code in a record's first byte to a text entry, using a table that is
 * built fresh on each call. Codes 0 to 2 give one entry and any other code gives an empty list.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    class Event38
    {
        /// <summary>
        /// This event gets called whenever there is a change in low side pumpdown state
        /// </summary>
        /// <param name="rawDataRecord"></param>
        /// <returns></returns>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> lstParsedData = new List<ReportDataModel>();

            Dictionary<byte, string> pumpdownState = new Dictionary<byte, string> {
                     {0, "Entered Low Side Pumpdown Mode"},
                         {1, "Failed to Pumpdown"},
                       {2, "Exit Low Side Pumpdown Mode"}

            };

            // Byte 0 is read without a length check, so the record must not be empty. For example,
            // code 1 yields Failed to Pumpdown.
            if (pumpdownState.ContainsKey(rawDataRecord.RecordData[0]))
            {
                ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);

                reportDataModel.RecordCategory = DataTypeEnum.TextData;
                reportDataModel.DataContent = pumpdownState[rawDataRecord.RecordData[0]];
                lstParsedData.Add(reportDataModel);

            }
            return lstParsedData;
        }
    }


}
