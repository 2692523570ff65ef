/*
 * Turns an alarm record into an alarm row and, optionally, a response-type row. The layout is a
 * 2-byte alarm code, a status byte and a response-type byte. Alarm details come from
 * WelveViaAlarms.INSTANCE, and an unknown code yields an empty list. No header row is produced.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Data;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    public class Event72
    {
        private static Dictionary<byte, string> alarmResponse = new Dictionary<byte, string>(4)
        {
            { 0,"No Alarm" },
            { 1,"Alarm Only" },
            { 2,"Required Alarm" },
            { 3,"Unconditional Alarm" },
        };

        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();
            ReportDataModel reportDataModel;

            // At least four bytes are required: bytes 0–1 hold the code, byte 2 the status and
            // byte 3 the response type. Shorter records give an empty list.
            if (rawDataRecord.RecordData.Length > 3)
            {
                int byteIndex = 0;
                byte[] bArray = new byte[2];
                Array.Copy(rawDataRecord.RecordData, byteIndex, bArray, 0, 2);
                byteIndex += 2;

                // The code is read in machine byte order and cast to short for the lookup, so a
                // code of 0x8000 is looked up as -32768.
                ushort alarmCode = BitConverter.ToUInt16(bArray, 0);
                AlarmInfo alarmInfo;
                alarmInfo = WelveViaAlarms.INSTANCE.GetAlarmDetails((short)alarmCode);
                byte alarmStatus = rawDataRecord.RecordData[byteIndex];
                byteIndex++;

                // Only a status of 0 is Inactive; every other value is reported as Active.
                string status = alarmStatus == 0 ? "Inactive" : "Active";
                if (alarmInfo != null)
                {
                    reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                    reportDataModel.RecordCategory = DataTypeEnum.Events;
                    reportDataModel.AlarmNumber = alarmInfo.AlarmNumber;
                    reportDataModel.AlarmID = alarmInfo.AlarmId;
                    reportDataModel.DataContent = "Alarm " + status;
                    reportDataModel.ValueContent = alarmInfo.AlarmId + "-" + alarmInfo.Description;

                    reportDataModels.Add(reportDataModel);

                    // alarm response type
                    byte responseType = rawDataRecord.RecordData[byteIndex];
                    // A response type outside 0–3 adds no row, but the alarm row is kept.
                    if (alarmResponse.ContainsKey(responseType))
                    {
                        reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                        reportDataModel.DataContent = "Alarm Response Type: ";
                        reportDataModel.ValueContent = alarmResponse[responseType];
                        reportDataModels.Add(reportDataModel);
                    }

                }
            }

            return reportDataModels;
        }

    }
}
