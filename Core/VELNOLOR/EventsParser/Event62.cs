/*
 * Reports whether the battery voltage is enough for the datacorder, based on the code in byte 0 of
 * a non-empty record.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    public class Event62
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> lstParsedData = new List<ReportDataModel>();
            if (rawDataRecord.RecordData.Length != 0)
            {


                ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
                reportDataModel.RecordCategory = DataTypeEnum.TextData;
                reportDataModel.DataContent = ReportEvents.GetVELNOLOREventsList[62];
                // Codes other than 0 and 1 still add the entry, with ValueContent left as
                // GetReportModelInstance set it. An empty record gives an empty list.
                if (rawDataRecord.RecordData[0] == 0)
                {
                    reportDataModel.ValueContent = "Battery Voltage too low for datacorder";
                }
                else if (rawDataRecord.RecordData[0] == 1)
                {
                    reportDataModel.ValueContent = "Battery Voltage ok for datacorder";
                }
                lstParsedData.Add(reportDataModel);
            }
            return lstParsedData;
        }
    }
}
