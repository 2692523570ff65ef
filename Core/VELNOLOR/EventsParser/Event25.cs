/*
 * Reports a usage-logging event as one row. The text is the event name from ReportEvents, then " :
 * ", then a state taken from the first data byte.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    public class Event25
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        { 
            List<ReportDataModel> collectList = new List<ReportDataModel>();

            ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
            dataModel.RecordCategory = DataTypeEnum.EventsData;
            dataModel.DataContent = ReportEvents.GetVELNOLOREventsList[Convert.ToByte(VELNOLOREventsEnum.HiabUsageLogging)] + " : ";
            // A first byte of 0 appends "Ended" and 1 appends "Started". Any other value leaves
            // the text ending in " : ", but the row is still added.
            if (rawDataRecord.RecordData[0] == 0)
            {
                dataModel.DataContent += "Ended";
            }
            else if (rawDataRecord.RecordData[0] == 1)
            {
                dataModel.DataContent += "Started";
            }

            collectList.Add(dataModel);
            return collectList;
        }
    }
}
