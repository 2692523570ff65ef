/*
 * Turns one raw record into event report rows by testing single bits of its first data byte. Each
 * set bit yields its own row, built from the record with no unit and tagged as event data.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser

{
    public class Event33
    {
        /// <summary>
        /// Two flags in byte 0 each add a row. The result can be empty, hold one row, or hold both
        /// rows.
        /// </summary>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();
            ReportDataModel dataModel;

            // Bit 0 picks its text from the shared events list, indexed by the byte value of the
            // enum member.
            if (ADXUtilities.GetBitFromByte(rawDataRecord.RecordData[0], 0, 1) == 1)
            {
                dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
                dataModel.RecordCategory = DataTypeEnum.EventsData;
                dataModel.DataContent = ReportEvents.GetVELNOLOREventsList[Convert.ToByte(VELNOLOREventsEnum.Con20AnnouciatorModuleDetected)];
                dataCollector.Add(dataModel);
            }

            // Bit 3 is tested separately from bit 0, and bits 1 and 2 are not read. Its text is a
            // fixed string, not a list lookup.
            if (ADXUtilities.GetBitFromByte(rawDataRecord.RecordData[0], 3, 1) == 1)
            {
                dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
                dataModel.RecordCategory = DataTypeEnum.EventsData;
                dataModel.DataContent = "DataTrak Advanceed Installed";
                dataCollector.Add(dataModel);
            }

            return dataCollector;
        }
    }
}
