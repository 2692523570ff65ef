/*
 * Turns a functions-changed event into a "Functions Changed" heading followed by one row per
 * reported setting. The record starts with a two-byte bit count and a bitmap marking which entries
 * of SystemConfigReportData.FunctionalRecordDataParams are present. Values for the present entries
 * follow in the order of that list, tracked by the running offset parsedCount. Byte values go
 * through ADXUtilities.GetByteParsedReportModel, with special handling for lockout bitmaps and a
 * few scaled fields, and floats are shown with one decimal place. A result holding only the
 * heading is emptied, and the item rows are switched to USBInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    public class Event3
    {
        /// <summary>
        /// Parse the data
        /// </summary>
        /// <param name="rawDataRecord"></param>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();
            ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
            dataModel.DataContent = "Functions Changed";
            dataModel.RecordCategory = DataTypeEnum.EventsData;
            dataCollector.Add(dataModel);
            int parsedCount = 0;

            List<RecordDataParam> dataParams = SystemConfigReportData.FunctionalRecordDataParams;

            // A record of two bytes or fewer skips all parsing. The lone heading is then removed
            // below, so the result is empty.
            if (rawDataRecord.RecordData.Length > parsedCount + 2)
            {
                byte[] bytes = new byte[2] { rawDataRecord.RecordData[0], rawDataRecord.RecordData[1] };
                parsedCount = parsedCount + 2;
                // The count is read in the platform's byte order. A count above 255 discards the
                // whole event, which keeps the cast to byte below exact.
                uint bitCount = System.BitConverter.ToUInt16(bytes, 0);
                if (bitCount > 255)
                {
                    dataCollector.Clear();
                    return dataCollector;
                }
                byte totalBytes = ADXUtilities.GetTotalBitMapBytes((byte)bitCount);
                // A bitmap that runs past the end of the record also discards the whole event,
                // heading included.
                if (rawDataRecord.RecordData.Length < parsedCount + totalBytes)
                {
                    dataCollector.Clear();
                    return dataCollector;
                }
                byte[] bitMapBytes = new byte[totalBytes];
                Array.Copy(rawDataRecord.RecordData, parsedCount, bitMapBytes, 0, totalBytes);
                // The bytes are reversed so that bit 0 of the BitArray is the low bit of the last
                // bitmap byte. For example, bytes 0x01, 0x80 become 0x80, 0x01, which sets bits 7
                // and 8.
                Array.Reverse(bitMapBytes);
                parsedCount = parsedCount + totalBytes;
                BitArray barray = new BitArray(bitMapBytes);
                // Values are laid out in list order, not bit order, so a present entry reads its
                // bytes only after all earlier present entries.
                foreach (RecordDataParam param in dataParams)
                {
                    // Parameters without a bit (0xFF) or with a bit beyond the map are not in the
                    // record and do not consume any bytes.
                    if (param.ParamBitEnumValue == 0xFF || param.ParamBitEnumValue >= barray.Length)
                    {
                        continue;
                    }
                    else if (barray.Get((int)param.ParamBitEnumValue) == true)
                    {
                        // Value types other than Byte and Float consume no bytes and add no row,
                        // even when their bit is set.
                        switch (param.ValueType)
                        {
                            case ParamValueType.Byte:
                                // A byte past the end of the record is passed over without moving
                                // the offset.
                                if (rawDataRecord.RecordData.Length <= parsedCount)
                                {
                                    continue;
                                }
                                byte paramVal = rawDataRecord.RecordData[parsedCount];
                                parsedCount++;
                                // Skipped entries still use up their byte, so later values stay
                                // aligned.
                                if (param.SkipParam == true)
                                    continue;

                                // Bits 8 to 11 hold lockout bitmaps. The names in
                                // FunctionalLockoutData for that bit are split on commas, and the
                                // j-th name is paired with bit j of the value, lowest bit first.
                                if ((param.ParamBitEnumValue == 8) || (param.ParamBitEnumValue == 9) || (param.ParamBitEnumValue == 10) || (param.ParamBitEnumValue == 11))
                                {
                                    string[] valList = SystemConfigReportData.FunctionalLockoutData[(int)param.ParamBitEnumValue].Split(',');
                                    BitArray lockoutBitArray = new BitArray(new byte[] { paramVal });
                                    for (int j = 0; j <= valList.Length - 1; j++)
                                    {
                                        dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
                                        dataModel.DataContent = valList[j] + " Lockout";
                                        dataModel.ValueContent = (lockoutBitArray[j] == true) ? "Locked" : "UnLocked";
                                        // Only names containing one of these six phrases become
                                        // rows. For example, a value of 0x01 marks the first name
                                        // Locked and the rest UnLocked.
                                        if (dataModel.DataContent.Contains("Temperature Units") || dataModel.DataContent.Contains("Pressure Units") || dataModel.DataContent.Contains("Language Selection") || dataModel.DataContent.Contains("Hour Format") || dataModel.DataContent.Contains("Temp Start Enabled") || dataModel.DataContent.Contains("Auto Battery Monitor Enabled"))
                                        {
                                            dataCollector.Add(dataModel);
                                        }
                                    }
                                }
                                else
                                {
                                    // An exception while building or parsing a value row drops
                                    // only that row. The offset has already moved forward, so
                                    // later values stay aligned.
                                    try
                                    {
                                        if(param.FieldName == "Battery Monitor Trigger")
                                        {
                                            dataModel = ADXUtilities.GetByteParsedReportModel(rawDataRecord, param, paramVal);
                                            // Scaled down by ten, so a ValueContent of "125"
                                            // becomes "12.5".
                                            dataModel.ValueContent = (decimal.Parse(dataModel.ValueContent) / 10).ToString();
                                            dataCollector.Add(dataModel);
                                        }
                                        else if(param.FieldName == "Auto Temp Start Trigger")
                                        {
                                            dataModel = ADXUtilities.GetByteParsedReportModel(rawDataRecord, param, paramVal);
                                            // Also copies the shown number into SensorValue.
                                            dataModel.SensorValue = double.Parse(dataModel.ValueContent);
                                            dataCollector.Add(dataModel);
                                        }
                                        else if(param.FieldName == "Display Brightness")
                                        {
                                            dataModel = ADXUtilities.GetByteParsedReportModel(rawDataRecord, param, paramVal);
                                            // Scaled up by ten, so "5" becomes "50".
                                            dataModel.ValueContent = (decimal.Parse(dataModel.ValueContent) * 10).ToString();
                                            dataCollector.Add(dataModel);
                                        }
                                        else
                                        {
                                            dataModel = ADXUtilities.GetByteParsedReportModel(rawDataRecord, param, paramVal);
                                            dataCollector.Add(dataModel);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }

                                break;

                            case ParamValueType.Float:
                                // A float that would run past the end is passed over without
                                // moving the offset.
                                if (rawDataRecord.RecordData.Length < parsedCount + param.Size)
                                {
                                    continue;
                                }
                                byte[] parsedBytes = new byte[4];
                                Array.Copy(rawDataRecord.RecordData, parsedCount, parsedBytes, 0, param.Size);
                                // The offset moves before the skip check, so skipped floats still
                                // use up param.Size bytes.
                                parsedCount = parsedCount + param.Size;

                                if (param.SkipParam == true)
                                    continue;
                                float sensorValue = BitConverter.ToSingle(parsedBytes, 0);
                                dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);
                                // SensorValue is set only for Celsius and PSI; rows with other
                                // units carry just the text.
                                if (param.ParameterUnitType == ParameterUnitType.Celcius || param.ParameterUnitType == ParameterUnitType.PSI)
                                {
                                    dataModel.SensorValue = sensorValue;
                                }
                                if (param.ParameterUnitType == ParameterUnitType.Celcius)
                                {
                                    // Celsius readings at or beyond ±1024 become out-of-range
                                    // text.
                                    if (sensorValue >= 1024.0f)
                                    {
                                        dataModel.ValueContent = "Out of Range High";
                                    }
                                    else if (sensorValue <= -1024.0f)
                                    {
                                        dataModel.ValueContent = "Out of Range Low";
                                    }
                                    else
                                    {
                                        dataModel.ValueContent = string.Format(Utilities.culture, "{0:0.0}", sensorValue);
                                    }
                                }
                                else
                                {
                                    dataModel.ValueContent = string.Format(Utilities.culture, "{0:0.0}", sensorValue);
                                }
                                dataModel.DataContent = param.FieldName;
                                dataCollector.Add(dataModel);
                                break;
                        }
                    }
                }
            }

            // Drops the heading when no setting rows were added, so an event with nothing to show
            // gives an empty list.
            if (dataCollector.Count == 1)
                dataCollector.Clear();
            // The rows after the heading are its items.
            for (int item = 1; item < dataCollector.Count; item++)
                dataCollector[item].RecordCategory = DataTypeEnum.USBInfo;
            return dataCollector;
        }
    }
}
