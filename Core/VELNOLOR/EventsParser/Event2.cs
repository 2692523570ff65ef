/*
 * Expands a recorder-data-cleared event into a heading row followed by item rows. The record bytes
 * are read in step with the ordered list SystemConfigReportData.ConfigurationRecordDataParams. The
 * first ten list entries are used as five pairs of a three-byte counter and a clear-flag byte, and
 * the remaining entries are then read one after another by their value type. A single running
 * offset, parsedCount, ties the byte stream to the parameter list, so each step must consume
 * exactly the bytes the record layout gives it.
 */
using System;
using System.Collections.Generic;

using Renritia.Common.Reports;
using Renritia.Common;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    public class Event2
    {
        /// <summary>
        /// Parse the data
        /// </summary>
        /// <param name="rawDataRecord"></param>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();
            ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
            dataModel.DataContent = ReportEvents.GetVELNOLOREventsList[Convert.ToByte(VELNOLOREventsEnum.RecorderDataCleared)];
            // The heading keeps EventsData. The item rows added below are switched to USBInfo at
            // the end.
            dataModel.RecordCategory = DataTypeEnum.EventsData;

            dataCollector.Add(dataModel);

            int parsedCount = 0;
            List<RecordDataParam> dataParams = SystemConfigReportData.ConfigurationRecordDataParams;

            /* 2 (Clear Data Recorder Hours ) */
            byte[] parsedByte;
            byte tmpByte;

            RecordDataParam param;
            int arrayPos = 0;
            RecordDataParam clearBits;
            // Each pass reads dataParams[arrayPos] as the counter and dataParams[arrayPos + 1] as
            // its flag. After five passes arrayPos is 10, and the second loop starts there.
            for (int i = 0; i < 5; i++)
            {
                param = dataParams[arrayPos];
                parsedByte = new byte[3];
                /* Hours */
                Array.Copy(rawDataRecord.RecordData, parsedCount, parsedByte, 0, param.Size);
                parsedCount += param.Size;
                int parsedHrsvalue = ADXUtilities.Get3ByteHours(parsedByte);
                arrayPos++;
                /* Clear Bit Flags */
                clearBits = dataParams[arrayPos];
                arrayPos++;                                       //moving to next array pos to avoid fetching element again
                tmpByte = rawDataRecord.RecordData[parsedCount];
                parsedCount++;
                // A flag byte not found in ValueDescriptions still uses up its own byte and the
                // counter's bytes, but adds no rows.
                if (clearBits.ValueDescriptions.ContainsKey(tmpByte))
                {
                    // A flag of 0 adds only the flag description row. A non-zero flag also adds a
                    // row carrying the counter value.
                    if(tmpByte > 0)
                    {
                        dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord,ParameterUnitType.None); 

                        // The flag value picks the unit: 4 or 5 shows cycles, 8 shows days, and
                        // anything else shows hours. For example, flag 8 with a counter of 30
                        // gives "30 Days".
                        if(tmpByte == 4 || tmpByte == 5)
                        {
                            dataModel.ValueContent = parsedHrsvalue.ToString() + " Cycles";
                        }
                        else if(tmpByte == 8)
                        {
                            dataModel.ValueContent = parsedHrsvalue.ToString() + " Days";
                        }
                        else
                        {
                            dataModel.ValueContent = parsedHrsvalue.ToString() + " Hours";
                        }
                        dataModel.DataContent = param.FieldName;
                        dataCollector.Add(dataModel);
                    }

                    dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
                    dataModel.ValueContent = clearBits.ValueDescriptions[tmpByte];
                    dataModel.DataContent = clearBits.FieldName;
                    dataCollector.Add(dataModel);
                }
               
            }
            /* Clear bit flags */

            for (int i = arrayPos; i < dataParams.Count; i++)
            {
                param = dataParams[i];
                // This entry is passed over without consuming any bytes.
                if (param.Index == 35)        //CLEAR_BIT_FLAGS
                    continue;
           
                // Skipped parameters still move the offset forward by their size, so later fields
                // stay aligned.
                if (param.SkipParam == true)
                {
                    parsedCount = parsedCount + param.Size;
                }
                else if (rawDataRecord.RecordData.Length <= parsedCount + param.Size - 1)
                {
                    continue;
                }
                else
                {
                    // Value types other than the three handled here consume no bytes and add no
                    // row.
                    switch (param.ValueType)
                    {
                        case ParamValueType.Byte:
                            tmpByte = rawDataRecord.RecordData[parsedCount];
                            parsedCount++;
                            if (param.SkipParam == true)
                                continue;

                                dataModel = ADXUtilities.GetByteParsedReportModel(rawDataRecord, param, tmpByte);
                            dataCollector.Add(dataModel);
                            break;
                        // These rows always use the "Hours" unit, unlike the flag-driven units of
                        // the first loop.
                        case ParamValueType.Three_Byte_Hours:
                            parsedByte = new byte[3];
                            Array.Copy(rawDataRecord.RecordData, parsedCount, parsedByte, 0, param.Size);
                            parsedCount += param.Size;
                            int parsedHrsvalue = ADXUtilities.Get3ByteHours(parsedByte);
                            dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);
                            dataModel.ValueContent = parsedHrsvalue.ToString() + " Hours";
                            dataModel.DataContent = param.FieldName;
                            dataCollector.Add(dataModel);
                            break;
                        // Float fields are read into a four-byte buffer and decoded with
                        // BitConverter.ToSingle in the platform's byte order.
                        case ParamValueType.Float:
                            parsedByte = new byte[4];
                            Array.Copy(rawDataRecord.RecordData, parsedCount, parsedByte, 0, param.Size);
                            parsedCount += param.Size;
                            if (param.SkipParam == true)
                                continue;
                            float sensorValue2 = BitConverter.ToSingle(parsedByte, 0);
                            dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);
                            dataModel.SensorValue = sensorValue2;
                            // Celsius values at or beyond ±1024 are shown as out-of-range text
                            // instead of a number. SensorValue keeps the raw float in every case.
                            if (param.ParameterUnitType == ParameterUnitType.Celcius)
                            {
                                if (sensorValue2 >= 1024.0f)
                                {
                                    dataModel.ValueContent = "Out of Range High";
                                }
                                else if (sensorValue2 <= -1024.0f)
                                {
                                    dataModel.ValueContent = "Out of Range Low";
                                }
                                else
                                {
                                    dataModel.ValueContent = string.Format(Utilities.culture, "{0:0.0}", sensorValue2);
                                }
                            }
                            else
                            {
                                dataModel.ValueContent = string.Format(Utilities.culture, "{0:0.0}", sensorValue2);
                            }
                            dataModel.DataContent = param.FieldName;
                            dataCollector.Add(dataModel);
                            break;
                    } 
                }
            }
            // The rows after the heading are its items.
            for (int item = 1; item < dataCollector.Count; item++)
                dataCollector[item].RecordCategory = DataTypeEnum.USBInfo;
            return dataCollector;

        }
    }
}
