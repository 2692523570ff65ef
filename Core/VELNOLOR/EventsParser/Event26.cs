/*
 * Reports a sample-rate change as one row when the first data byte is a known rate code from 0x00
 * to 0x08. The matching interval text is appended to the event name.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    public class Event26
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            // The table is rebuilt on every call.
            Dictionary<byte, string> sampleRateFrequency = new Dictionary<byte, string>()
            {
                {0x00, "1 Minute" },
                {0x01, "2 Minute" },
                {0x02, "5 Minute" },
                {0x03, "10 Minute" },
                {0x04, "15 Minute" },
                {0x05, "30 Minute" },
                {0x06, "60 Minute" },
                {0x07, "120 Minute" },
                {0x08, "240 Minute" }
            };
            List<ReportDataModel> dataCollectingList = new List<ReportDataModel>();
            ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
            dataModel.RecordCategory = DataTypeEnum.EventsData;

            // Unknown codes give an empty list. For example, 0x04 gives the event name plus " : 15
            // Minute". The first byte is read without a length check, so the record must hold at
            // least one byte.
            if (sampleRateFrequency.ContainsKey(rawDataRecord.RecordData[0]))
            {
                dataModel.DataContent = ReportEvents.GetVELNOLOREventsList[Convert.ToByte(VELNOLOREventsEnum.RecorderDataSampleRateChanged)] + " : " + sampleRateFrequency[rawDataRecord.RecordData[0]];
                dataCollectingList.Add(dataModel);
            }


            return dataCollectingList;
        }
    }
}
