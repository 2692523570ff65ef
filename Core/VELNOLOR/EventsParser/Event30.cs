/*
 * Emits one events row whose text is the unit-booted entry of ReportEvents.GetVELNOLOREventsList,
 * indexed by the enum value as a byte. The record's data bytes are not read, so each record gives
 * exactly one row.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    class Event30
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();
            ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
            dataModel.RecordCategory = DataTypeEnum.EventsData;

            dataModel.DataContent = ReportEvents.GetVELNOLOREventsList[Convert.ToByte(VELNOLOREventsEnum.UnitBooted)];
            dataCollector.Add(dataModel);
            return dataCollector;
        }
    }
}
