/*
 * Turns a system-configuration event record into report rows: a heading row naming the event, then
 * rows for the configured parameters read from the record bytes.
 * SystemConfigReportData.FunctionalRecordDataParams sets the order and width of the fields. A
 * single running index walks RecordData in that order, so each parameter's bytes start where the
 * previous one's ended. One-byte fields are either shown through
 * ADXUtilities.GetByteParsedReportModel, some of them scaled, or expanded bit by bit into lockout
 * rows; float fields are decoded and formatted to one decimal.
 */
namespace VELNOLOR.EventsParser
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Renritia.Common;
    using Renritia.Common.Reports;
    using Renritia.Common.Reports.Models;

    internal class Event1
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> models = new List<ReportDataModel>();
            ReportDataModel model = ADXUtilities.GetReportModelInstance(rawDataRecord);
            model.DataContent = ReportEvents.GetVELNOLOREventsList[(byte)VELNOLOREventTypes.SystemConfiguration];
            model.RecordCategory = DataTypeEnum.Event;
            models.Add(model);

            // Shared cursor into RecordData. Skipped parameters still advance it, so later fields
            // stay aligned. A parameter that runs past the end of the data leaves the cursor
            // unchanged and adds no row.
            int index = 0;

            foreach (RecordDataParam recordDataParam in SystemConfigReportData.FunctionalRecordDataParams)
            {
                switch (recordDataParam.ValueType)
                {
                    case ParamValueType.Byte:
                        byte currentValue;
                        if (rawDataRecord.RecordData.Length > index)
                        {
                            currentValue = rawDataRecord.RecordData[index++];
                            if (!recordDataParam.SkipParam)
                            {
                                // Parameters with ParamBitEnumValue 8 to 11 hold a lockout bitmap
                                // rather than a value, and that number also selects the
                                // comma-separated name list in FunctionalLockoutData.
                                if (recordDataParam.ParamBitEnumValue == 8 || recordDataParam.ParamBitEnumValue == 9 || recordDataParam.ParamBitEnumValue == 10 || recordDataParam.ParamBitEnumValue == 11)
                                {
                                    string[] lockoutReportDataParams = SystemConfigReportData.FunctionalLockoutData[(int)recordDataParam.ParamBitEnumValue].Split(',');
                                    // BitArray numbers bits from the least significant, so name k
                                    // in the list reads bit k; byte 0x05 marks names 0 and 2
                                    // Locked.
                                    BitArray lockout = new BitArray(new byte[] { currentValue });
                                    for (int index2 = 0; index2 <= lockoutReportDataParams.Length - 1; index2++)
                                    {
                                        model = ADXUtilities.GetReportModelInstance(rawDataRecord);
                                        model.DataContent = lockoutReportDataParams[index2] + " Lockout";
                                        model.ValueContent = lockout[index2] ? "Locked" : "UnLocked";
                                        // Of the lockout rows built, only those whose name
                                        // contains one of these six phrases are added; the rest
                                        // are dropped.
                                        if (model.DataContent.Contains("Temperature Units") || model.DataContent.Contains("Pressure Units") || model.DataContent.Contains("Language Selection") || model.DataContent.Contains("Hour Format") || model.DataContent.Contains("Temp Start Enabled") || model.DataContent.Contains("Auto Battery Monitor Enabled"))
                                        {
                                            models.Add(model);
                                        }
                                    }
                                }
                                else
                                {
                                    // Any exception in this block, such as decimal.Parse or
                                    // double.Parse meeting description text or an unset value,
                                    // drops that one row silently, and parsing moves on to the
                                    // next parameter.
                                    try
                                    {
                                        if (recordDataParam.FieldName == "Battery Monitor Trigger")
                                        {
                                            model = ADXUtilities.GetByteParsedReportModel(rawDataRecord, recordDataParam, currentValue);
                                            // The byte counts tenths, so 125 becomes "12.5".
                                            model.ValueContent = (decimal.Parse(model.ValueContent) / 10).ToString();
                                            models.Add(model);
                                        }
                                        else if (recordDataParam.FieldName == "Auto Temp Start Trigger")
                                        {
                                            model = ADXUtilities.GetByteParsedReportModel(rawDataRecord, recordDataParam, currentValue);
                                            // The parsed number is also kept in SensorValue, next
                                            // to the text.
                                            model.SensorValue = double.Parse(model.ValueContent);
                                            models.Add(model);
                                        }
                                        else if (recordDataParam.FieldName == "Display Brightness")
                                        {
                                            model = ADXUtilities.GetByteParsedReportModel(rawDataRecord, recordDataParam, currentValue);
                                            // The byte is scaled up by ten, so 7 becomes "70".
                                            model.ValueContent = (decimal.Parse(model.ValueContent) * 10).ToString();
                                            models.Add(model);
                                        }
                                        else
                                        {
                                            model = ADXUtilities.GetByteParsedReportModel(rawDataRecord, recordDataParam, currentValue);
                                            models.Add(model);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }

                        break;

                    case ParamValueType.Float:
                        byte[] floatBytes;
                        float currentValueFloat;
                        if ((rawDataRecord.RecordData.Length >= (index + recordDataParam.Size)))
                        {
                            // BitConverter.ToSingle needs four bytes, so a Size under 4 leaves the
                            // upper bytes of this buffer at zero.
                            floatBytes = new byte[4];
                            Array.Copy(rawDataRecord.RecordData, index, floatBytes, 0, recordDataParam.Size);
                            index = index + recordDataParam.Size;

                            if (!recordDataParam.SkipParam)
                            {
                                currentValueFloat = BitConverter.ToSingle(floatBytes, 0);
                                model = ADXUtilities.GetReportModelInstance(rawDataRecord, recordDataParam.ParameterUnitType);

                                // Only temperature and pressure readings get a numeric
                                // SensorValue; other units get text only.
                                if (recordDataParam.ParameterUnitType == ParameterUnitType.Temperature || recordDataParam.ParameterUnitType == ParameterUnitType.Pressure)
                                {
                                    model.SensorValue = currentValueFloat;
                                }

                                if (recordDataParam.ParameterUnitType == ParameterUnitType.Temperature)
                                {
                                    // Temperatures at or beyond ±1024 are reported as out of range
                                    // instead of as a number. Others get one decimal place, so
                                    // 21.46 shows as 21.5.
                                    if (currentValueFloat >= 1024)
                                    {
                                        model.ValueContent = "Out of Range High";
                                    }
                                    else if (currentValueFloat <= -1024)
                                    {
                                        model.ValueContent = "Out of Range Low";
                                    }
                                    else
                                    {
                                        model.ValueContent = string.Format(Utilities.culture, "{0:0.0}", currentValueFloat);
                                    }
                                }
                                else
                                {
                                    // Non-temperature floats skip the range check and are always
                                    // shown to one decimal in Utilities.culture.
                                    model.ValueContent = string.Format(Utilities.culture, "{0:0.0}", currentValueFloat);
                                }

                                model.DataContent = recordDataParam.FieldName;
                                models.Add(model);
                            }
                        }

                        break;
                    default:
                        break;
                }
            }

            // The rows after the heading are its items.
            for (int item = 1; item < models.Count; item++)
                models[item].RecordCategory = DataTypeEnum.USBInfo;
            return models;
        }
    }
}
