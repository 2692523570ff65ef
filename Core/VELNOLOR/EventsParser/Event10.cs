/*
 * Reports the manufacture information event by turning the first 10 record bytes into text with
 * Utilities.ByteToString and showing it as one row under the event's name from ReportEvents.
 * Records under 10 bytes, or bytes that give empty or whitespace-only text, yield an empty list.
 */
namespace VELNOLOR.EventsParser
{
    using System;
    using System.Collections.Generic;
    using Renritia.Common;
    using Renritia.Common.Reports;
    using Renritia.Common.Reports.Models;

    internal class Event10
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();

            if (rawDataRecord.RecordData.Length < 10)
            {
                return reportDataModels;
            }

            // Any bytes after the tenth are ignored.
            byte[] data = new byte[10];
            Array.Copy(rawDataRecord.RecordData, 0, data, 0, 10);
            string manufactureDateAtProductionSpecification = Utilities.ByteToString(data);

            if (!string.IsNullOrWhiteSpace(manufactureDateAtProductionSpecification))
            {
                ReportDataModel model = ADXUtilities.GetReportModelInstance(rawDataRecord);
                model.RecordCategory = DataTypeEnum.Event;
                model.DataContent = ReportEvents.GetVELNOLOREventsList[(byte)VELNOLOREventTypes.ManufactureInformation];
                model.ValueContent = manufactureDateAtProductionSpecification;
                reportDataModels.Add(model);
            }

            return reportDataModels;
        }
    }
}
