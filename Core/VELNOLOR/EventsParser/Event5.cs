using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    /// <summary>
    /// Software applied event
    /// </summary>
    public class Event5
    {
        /// <summary>
        /// Software applied event
        /// </summary>
        /// <param name="rawDataRecord"></param>
        /// <returns></returns>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> lstParsedData = new List<ReportDataModel>();

            // Only records whose bit 0 of the first byte equals 1 produce an entry. All others
            // return an empty list.
            if (ADXUtilities.GetBitFromByte(rawDataRecord.RecordData[0], 0, 1) == 1)
            {
                string commSource = string.Empty;
                // Source 0 and unknown sources leave commSource empty, so the description is reported
                // without the "by ..." suffix.
                if (rawDataRecord.CommSource > 0 && SharedReportData.GetCommSources().ContainsKey(rawDataRecord.CommSource))
                    commSource = SharedReportData.GetCommSources()[rawDataRecord.CommSource];


                ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
                reportDataModel.RecordCategory = DataTypeEnum.TextData;

                if (!string.IsNullOrWhiteSpace(commSource))
                    reportDataModel.DataContent = ReportEvents.GetVELNOLOREventsList[5] + " " + commSource;
                else
                    reportDataModel.DataContent = ReportEvents.GetVELNOLOREventsList[5];

                // Bytes 1 and 2 hold the value, so the record needs at least 3 bytes. The version
                // keeps the unit-less tag, so no unit or conversion is applied to it.
                float bootVersion = ADXUtilities.Get2ByteFloat(new byte[] { rawDataRecord.RecordData[1], rawDataRecord.RecordData[2] });

                reportDataModel.SensorValue = (Double)bootVersion;
                reportDataModel.ValueContent = string.Format(Utilities.culture, "{0:0.0}", bootVersion);

                lstParsedData.Add(reportDataModel);
            }

            return lstParsedData;
        }
    }
}
