/*
 * Reports a DPF status change as a heading row plus exhaust pressure and exhaust temperature rows.
 * Each reading is decoded from an unsigned 16-bit value in the first four record bytes. Records
 * shorter than four bytes give no rows at all, not even the heading.
 */
namespace VELNOLOR.EventsParser
{
    using System;
    using System.Collections.Generic;
    using Renritia.Common;
    using Renritia.Common.Reports;
    using Renritia.Common.Reports.Models;

    internal class Event110
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();

            if (rawDataRecord.RecordData.Length < 4)
            {
                return reportDataModels;
            }

            ReportDataModel model;
            model = ADXUtilities.GetReportModelInstance(rawDataRecord);
            model.RecordCategory = DataTypeEnum.Event;
            model.DataContent = "DPF Status Change";
            reportDataModels.Add(model);

            byte[] dataBuffer = new byte[2];
            Array.Copy(rawDataRecord.RecordData, 0, dataBuffer, 0, 2);
            // Bytes 0 and 1 are read in the machine's byte order; on little-endian hardware {0x80,
            // 0x3E} is 16000.
            ushort exhaustPressure = BitConverter.ToUInt16(dataBuffer, 0);

            model = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Pressure);
            model.DataContent = "Exhaust Pressure";

            // Raw / 16 is mbar; the value is given in bar, the unit the report converts to psi
            // when psi is selected. Example: raw 16000 gives 1000 mbar = 1 bar.
            int exhaustPressureResult = exhaustPressure / 16;
            // The division by 16 above is integer division, so raw 16015 also gives 1000 before
            // the division by 1000.0.
            double exhaustPressureBar = exhaustPressureResult / 1000.0;
            model.SensorValue = exhaustPressureBar;
            model.ValueContent = exhaustPressureBar.ToString(Utilities.culture);
            reportDataModels.Add(model);

            dataBuffer = new byte[2];
            Array.Copy(rawDataRecord.RecordData, 2, dataBuffer, 0, 2);
            ushort exhaustTemperature = BitConverter.ToUInt16(dataBuffer, 0);

            model = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Temperature);
            model.DataContent = "Exhaust Temp";

            // The same variable now holds the temperature: raw 400 / 16 = 25, with any remainder
            // dropped.
            exhaustPressureResult = exhaustTemperature / 16;

            model.SensorValue = exhaustPressureResult;
            model.ValueContent = exhaustPressureResult.ToString();
            reportDataModels.Add(model);

            return reportDataModels;
        }
    }
}
