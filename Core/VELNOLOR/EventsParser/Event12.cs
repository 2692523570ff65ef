/*
 * Reports a model number change as one row whose value is the text of the first 12 record bytes,
 * converted by Utilities.ByteToString. Records shorter than 12 bytes, and text that is empty or
 * only whitespace, produce no row. Any bytes past the twelfth are ignored.
 */
namespace VELNOLOR.EventsParser
{
    using System;
    using System.Collections.Generic;
    using Renritia.Common;
    using Renritia.Common.Reports;
    using Renritia.Common.Reports.Models;

    internal class Event12
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();

            if (rawDataRecord.RecordData.Length < 12)
            {
                return reportDataModels;
            }

            byte[] data = new byte[12];
            Array.Copy(rawDataRecord.RecordData, 0, data, 0, 12);
            string unitModelNumber = Utilities.ByteToString(data);
            if (!string.IsNullOrWhiteSpace(unitModelNumber))
            {
                ReportDataModel model = ADXUtilities.GetReportModelInstance(rawDataRecord);
                model.RecordCategory = DataTypeEnum.Event;
                model.DataContent = "Unit Model Number Changed";
                model.ValueContent = unitModelNumber;
                reportDataModels.Add(model);
            }

            return reportDataModels;
        }
    }
}
