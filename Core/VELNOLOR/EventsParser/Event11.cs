/*
 * Reports a serial number change as one row whose value is the text of the first 11 record bytes,
 * converted by Utilities.ByteToString. Shorter records, and text that is empty or only whitespace,
 * produce no row. Any bytes past the eleventh are ignored.
 */
namespace VELNOLOR.EventsParser
{
    using System;
    using System.Collections.Generic;
    using Renritia.Common;
    using Renritia.Common.Reports;
    using Renritia.Common.Reports.Models;

    internal class Event11
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();

            if (rawDataRecord.RecordData.Length < 11)
            {
                return reportDataModels;
            }

            byte[] data = new byte[11];
            Array.Copy(rawDataRecord.RecordData, 0, data, 0, 11);
            string unitSerialNumber = Utilities.ByteToString(data);

            if (!string.IsNullOrWhiteSpace(unitSerialNumber))
            {
                ReportDataModel model = ADXUtilities.GetReportModelInstance(rawDataRecord);
                model.RecordCategory = DataTypeEnum.Event;
                model.DataContent = "Unit Serial Number Changed";
                model.ValueContent = unitSerialNumber;
                reportDataModels.Add(model);
            }

            return reportDataModels;
        }
    }
}
