/*
 * Turns an hour meter event record into at most one text entry that names the meter reset by the
 * code in its first byte. The code must be a key of the shared hour meter state table from
 * SharedReportData before any entry is made. The text itself comes from the switch below, not from
 * that table.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    class Event36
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
            // Byte 0 is read without a length check, so RecordData must hold at least one byte. A
            // code that is not in the shared table yields an empty list.
            if (HourMeters.ContainsKey(rawDataRecord.RecordData[0]))
            {
                ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
                reportDataModel.RecordCategory = DataTypeEnum.TextData;
                // Codes 0 to 7 map to fixed texts; for example, 4 gives PM2 Hour Meter Reset. A
                // code the shared table accepts but that lies outside 0 to 7 still adds an entry,
                // with DataContent left as GetReportModelInstance set it.
                switch (rawDataRecord.RecordData[0])
                {
                    case 0:
                        reportDataModel.DataContent = "Engine Maintenance Hour Meter Reset";
                        break;
                    case 1:
                        reportDataModel.DataContent = "Standby Maintenance Hour Meter Reset";
                        break;
                    case 2:
                        reportDataModel.DataContent = "Switch-on Maintenance Hour Meter Reset";
                        break;
                    case 3:
                        reportDataModel.DataContent = "PM1 Hour Meter Reset";
                        break;
                    case 4:
                        reportDataModel.DataContent = "PM2 Hour Meter Reset";
                        break;
                    case 5:
                        reportDataModel.DataContent = "PM3 Hour Meter Reset";
                        break;
                    case 6:
                        reportDataModel.DataContent = "PM4 Hour Meter Reset";
                        break;
                    case 7:
                        reportDataModel.DataContent = "PM5 Hour Meter Reset";
                        break;
                }
                lstParsedData.Add(reportDataModel);

            }
            return lstParsedData;
        }
    }
}
