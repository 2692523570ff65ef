/*
 * Reports a data-recorder-cleared event as a heading row carrying the record time, followed by one
 * row per meter from a fixed list of five four-byte counters. Initialize builds the list on first
 * use and keeps it in a static field, so ParseEvent must call Initialize before looping over it.
 * Each counter is read as a signed 32-bit integer, treated as minutes and shown as hours plus
 * minutes.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    class Event22
    {

        /// <summary>
        /// Shared across calls. A null or empty list means it has not been built yet.
        /// </summary>
        static List<RecordDataParam> recordDataParams;

        /// <summary>
        /// To initialize the data parameters
        /// </summary>
        private static void Initialize()
        {
            // Once the list has entries it is reused, so it is built only on the first call.
            if (null != Event22.recordDataParams && Event22.recordDataParams.Count > 0)
            {
                return;
            }
            Event22.recordDataParams = new List<RecordDataParam>()
            {
                new RecordDataParam(0, "Diesel Hour Meters", 0, 4, ParamValueType.Four_Byte_Hours, null, false, 255, ParameterUnitType.None, IODumpType.None, "", false),
                new RecordDataParam(1, "Electric Hour Meters", 4, 4, ParamValueType.Four_Byte_Hours, null, false, 255, ParameterUnitType.None, IODumpType.None, "", false),
                new RecordDataParam(2, "Switch On Hour Meters", 8, 4, ParamValueType.Four_Byte_Hours, null, false, 255, ParameterUnitType.None, IODumpType.None, "", false),
                new RecordDataParam(3, "Starter Cycles Meters", 12, 4, ParamValueType.Four_Byte_Hours, null, false, 255, ParameterUnitType.None, IODumpType.None, "", false),
                new RecordDataParam(4, "Compressor Run Hour Meters", 16, 4, ParamValueType.Four_Byte_Hours, null, false, 255, ParameterUnitType.None, IODumpType.None, "", false)
            };
        }



        /// <summary>
        /// Parse the data
        /// </summary>
        /// <param name="rawDataRecord"></param>
        /// <returns></returns>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            Event22.Initialize();
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();

            ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
            dataModel.RecordCategory = DataTypeEnum.EventsData;
            // The time is formatted with the user-selected date format from SharedReportData.
            string dateString = rawDataRecord.Time.ToString(SharedReportData.DateFormatSelected);
            dataModel.DataContent = ReportEvents.GetVELNOLOREventsList[Convert.ToByte(VELNOLOREventsEnum.DataRecorderCleared)] + " : ";
            dataModel.ValueContent = dateString;
            dataCollector.Add(dataModel);

            int parsedCount = 0;
            byte[] parsedByte;

            // Fields are read back to back in list order from offset 0, so the first field that
            // does not fit also stops every later one. For example, a 10-byte record gives two
            // meter rows.
            foreach (RecordDataParam param in recordDataParams)
            {
                if (rawDataRecord.RecordData.Length >= parsedCount + param.Size)
                {
                    parsedByte = new byte[param.Size];
                    Array.Copy(rawDataRecord.RecordData, parsedCount, parsedByte, 0, param.Size);
                    parsedCount = parsedCount + param.Size;

                    // The int is turned into a float by way of its string form, parsed under
                    // Utilities.culture.
                    string valueString = BitConverter.ToInt32(parsedByte, 0).ToString();
                    float valueConvt = float.Parse(valueString, Utilities.culture);

                   
                    double hourFormatCalc = 0;
                    int Hrs = 0;

                    // Minutes become hours here. For 125, hourFormatCalc is 2.0833, so Hrs is 2,
                    // and the fraction 0.0833 times 60 rounds to 5, giving "2h 5min".
                    Hrs = (int)Math.Floor(hourFormatCalc = (valueConvt / 60.0));

                    valueString = Hrs + "h " + Math.Round((hourFormatCalc - Math.Floor(hourFormatCalc)) * 60, 1) + "min";

                    dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);
                    dataModel.DataContent = param.FieldName + ":";
                    dataModel.ValueContent = valueString;
                    dataCollector.Add(dataModel);
                }
            }
            return dataCollector;
        }
    }
}
