/*
 * Builds one events row whose text is the auto-start-triggered entry of
 * ReportEvents.GetVELNOLOREventsList, looked up by the enum value converted to a byte. The
 * record's data bytes are not read, so each record gives exactly one row.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    public class Event24
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> collectList = new List<ReportDataModel>();

            ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
            dataModel.RecordCategory = DataTypeEnum.EventsData;
            dataModel.DataContent = ReportEvents.GetVELNOLOREventsList[Convert.ToByte(VELNOLOREventsEnum.AutoStartTriggered)];
            collectList.Add(dataModel);
            return collectList;
        }
    }
}
