using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    public class Event76
    {

        /// <summary>
        /// This list is a static cache shared by all calls, and the parse order follows its order.
        /// </summary>
        private static List<RecordDataParam> recordDataParams;


        /// <summary>
        /// The cache is built only once, and also rebuilt if it is empty. The node-id dictionary is
        /// shared by entries 10 and 11.
        /// </summary>
        private static void InitializeRecordDataParams()
        {
            if (recordDataParams != null && recordDataParams.Count > 0)
            {
                return;
            }

            Dictionary<byte, string> nodeIdDictionary = SharedReportData.GetNodeIdDictionary();

            recordDataParams = new List<RecordDataParam>()
            {
                       new RecordDataParam(1, "Set Point", 0, 2, ParamValueType.Two_Bytes_Float, null, false, 255, ParameterUnitType.Temperature, IODumpType.Undefined, "setpoint", false),
                new RecordDataParam(7,"Tractor Id",12,10,ParamValueType.String,null,false,255,ParameterUnitType.Undefined,IODumpType.Undefined,"TrailerSystemType",false),
                new RecordDataParam(8,"Unit Serial Number",22,11,ParamValueType.String,null,false,255,ParameterUnitType.Undefined,IODumpType.Undefined,"ControllerSn",false),
                new RecordDataParam(9,"Unit Model Number",32,13,ParamValueType.String,null,false,255,ParameterUnitType.Undefined,IODumpType.Undefined,"Model",false),
                new RecordDataParam(10,"Controller Serial Number",-1,-1,ParamValueType.Variable,nodeIdDictionary,false,255,ParameterUnitType.Undefined,IODumpType.Undefined,"",false),
                new RecordDataParam(11,"Software Versions",-1,-1,ParamValueType.Variable,nodeIdDictionary,false,255,ParameterUnitType.Undefined,IODumpType.Undefined,"",false),
                new RecordDataParam(12,"Data Coder Configuration",-1,-1,ParamValueType.Variable,GetLoggingIntervals(),false,255,ParameterUnitType.Undefined,IODumpType.Undefined,"",false),
                new RecordDataParam(13,"System Mode",-1,1,ParamValueType.Byte,SharedReportData.GetSystemModes(),false,255,ParameterUnitType.Undefined,IODumpType.Undefined,"",false),
                new RecordDataParam(14,"Hour Meter States",-1,1,ParamValueType.Byte_BitMap,SharedReportData.GetHourMeterStates(),false,255,ParameterUnitType.Undefined,IODumpType.Undefined,"",false),
            };

        }

        private static Dictionary<byte, string> GetLoggingIntervals()
        {
            var loggingIntervals = new Dictionary<byte, string>(9)
            {
                { 0,"1 Minute" },
                { 1,"2 Minute" },
                { 2,"5 Minute" },
                { 3,"10 Minute" },
                { 4,"15 Minute" },
                { 5,"30 Minute" },
                { 6,"60 Minute" },
                { 7,"120 Minute" },
                { 8,"240 Minute" },
            };
            return loggingIntervals;
        }

        public static Dictionary<byte, string> GetSensorLoggingData()
        {
            var sensorLoggingStates = new Dictionary<byte, string>()
            {
                { 0,"Logging Disabled" },
                { 1,"Average Logging" },
                { 2,"Snapshot Logging" },
                { 3,"Sensor Not Defined" },
            };

            return sensorLoggingStates;
        }


        /// <summary>
        /// The fields are read one after another with one running byteIndex. A field that breaks
        /// early leaves the index unmoved, so the fields after it are read from the same position.
        /// </summary>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();
            ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
            reportDataModel.DataContent = "Controller Information General";
            reportDataModel.RecordCategory = DataTypeEnum.Events;
            reportDataModels.Add(reportDataModel);

            InitializeRecordDataParams();
            int byteIndex = 0;


            foreach (var param in recordDataParams)
            {

                byte[] data = null;
                string value = string.Empty;
                byte numOfItems = 0;
                byte key = 0;

                // Skipped params still advance by their Size to keep the layout aligned; a Size of
                // -1 would move the index back.
                if (param.SkipParam)
                {
                    byteIndex = byteIndex + param.Size;
                    continue;
                }

                switch (param.ValueType)
                {
                    case ParamValueType.Two_Bytes_Float:
                        reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);
                        reportDataModel.DataContent = param.FieldName;
                        data = new byte[param.Size];

                        // Using <= means the field must be followed by at least one more byte. A
                        // field that ends exactly at the last byte is dropped and the index is not
                        // advanced.
                        if (rawDataRecord.RecordData.Length <= byteIndex + param.Size)
                        {
                            break;
                        }

                        Array.Copy(rawDataRecord.RecordData, byteIndex, data, 0, param.Size);
                        byteIndex = byteIndex + param.Size;
                        float temp = ADXUtilities.Get2ByteFloat(data);
                        // 1024 and -1024 are sentinel values for out-of-range readings and are not
                        // shown as numbers.
                        if (temp == 1024)
                        {
                            reportDataModel.ValueContent = "Out of Range High";
                        }
                        else if (temp == -1024)
                        {
                            reportDataModel.ValueContent = "Out of Range Low";
                        }
                        else
                        {
                            // SensorValue is set only for temperature params; other units get text
                            // only.
                            if (param.ParameterUnitType == ParameterUnitType.Temperature)
                            {
                                reportDataModel.SensorValue = temp;
                            }

                            reportDataModel.ValueContent = string.Format(Utilities.culture, "{0:0.0}", temp);
                        }

                        reportDataModels.Add(reportDataModel);

                        break;

                    case ParamValueType.String:
                        reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);
                        reportDataModel.DataContent = param.FieldName;
                        data = new byte[param.Size];

                        if (rawDataRecord.RecordData.Length <= byteIndex + param.Size)
                        {
                            break;
                        }

                        Array.Copy(rawDataRecord.RecordData, byteIndex, data, 0, param.Size);
                        byteIndex = byteIndex + param.Size;
                        value = Utilities.ByteToString(data);
                        // Trailing NULs are trimmed. A string that still starts with NUL is
                        // treated as unset, and its row is added with no value.
                        value = value.TrimEnd('\0');
                        if (!value.StartsWith('\0'))
                        {
                            reportDataModel.ValueContent = value;
                        }

                        reportDataModels.Add(reportDataModel);

                        break;

                    case ParamValueType.Variable:

                        if (param.Index == 10)
                        {
                            if (rawDataRecord.RecordData.Length <= byteIndex)
                            {
                                break;
                            }

                            // Total Number of Serial Numbers
                            numOfItems = rawDataRecord.RecordData[byteIndex];
                            ++byteIndex;

                            // A count of 255 means "none". The continue moves to the next param
                            // after the count byte is consumed.
                            if (numOfItems == 255)
                            {
                                continue;
                            }

                            key = 0;
                            for (int count = 0; count < numOfItems; count++)
                            {
                                if (rawDataRecord.RecordData.Length <= byteIndex)
                                {
                                    break;
                                }

                                key = rawDataRecord.RecordData[byteIndex];
                                ++byteIndex;

                                // Each entry is a 1-byte node id plus a 12-byte serial. Unknown
                                // ids skip their 12 bytes to stay aligned.
                                if (!param.ValueDescriptions.ContainsKey(key))
                                {
                                    byteIndex = byteIndex + 12;
                                    continue;
                                }

                                reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);
                                string dataContent = param.ValueDescriptions[key] + " Serial Number";
                                reportDataModel.DataContent = dataContent;

                                data = new byte[12];

                                // Here too a serial must be followed by at least one more byte.
                                // Otherwise its row is dropped and the index is not advanced.
                                if (rawDataRecord.RecordData.Length > byteIndex + 12)
                                {
                                    Array.Copy(rawDataRecord.RecordData, byteIndex, data, 0, 12);
                                    byteIndex = byteIndex + 12;
                                    value = Utilities.ByteToString(data);
                                    value = value.TrimEnd('\0');
                                    if (!value.StartsWith('\0'))
                                    {
                                        reportDataModel.ValueContent = value;
                                    }
                                    reportDataModels.Add(reportDataModel);
                                }
                            }

                        }
                        else if (param.Index == 11)
                        {
                            if (rawDataRecord.RecordData.Length <= byteIndex)
                            {
                                break;
                            }

                            // Total Number of Software Revision
                            numOfItems = rawDataRecord.RecordData[byteIndex];
                            ++byteIndex;

                            if (numOfItems == 255)
                            {
                                continue;
                            }

                            key = 0;

                            ReportDataModel ControllerBootLoaderVersionRecord = null;
                            ReportDataModel ControllerSystemVersionRecord = null;
                            ReportDataModel DataCoderVersionRecord = null;

                            for (int count = 0; count < numOfItems; count++)
                            {
                                if (rawDataRecord.RecordData.Length <= byteIndex)
                                {
                                    break;
                                }

                                key = rawDataRecord.RecordData[byteIndex];
                                ++byteIndex;

                                // Each revision entry is a 1-byte id plus three version bytes.
                                // Unknown ids skip those 3 bytes.
                                if (!param.ValueDescriptions.ContainsKey(key))
                                {
                                    byteIndex = byteIndex + 3;
                                    continue;
                                }

                                String dataContent = param.ValueDescriptions[key];
                                if (rawDataRecord.RecordData.Length <= byteIndex)
                                {
                                    break;
                                }

                                string value1 = rawDataRecord.RecordData[byteIndex].ToString();
                                ++byteIndex;

                                if (rawDataRecord.RecordData.Length <= byteIndex)
                                {
                                    break;
                                }

                                string value2 = rawDataRecord.RecordData[byteIndex].ToString();
                                ++byteIndex;

                                if (rawDataRecord.RecordData.Length <= byteIndex)
                                {
                                    break;
                                }

                                string value3 = rawDataRecord.RecordData[byteIndex].ToString();
                                ++byteIndex;


                                // Ids 59, 60 and 61 are held back and added after the loop in the
                                // order 59, 61, 60, so they follow the other revisions. If an id
                                // repeats, only its last entry is kept.
                                if (key == 59)
                                {
                                    ControllerBootLoaderVersionRecord = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                                    ControllerBootLoaderVersionRecord.DataContent = dataContent;
                                    ControllerBootLoaderVersionRecord.ValueContent = value1 + "." + value2 + "." + value3;
                                }
                                else if (key == 60)
                                {
                                    ControllerSystemVersionRecord = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                                    ControllerSystemVersionRecord.DataContent = dataContent + " Software Revision";
                                    ControllerSystemVersionRecord.ValueContent = value1 + "." + value2 + "." + value3;
                                }
                                else if (key == 61)
                                {
                                    DataCoderVersionRecord = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                                    DataCoderVersionRecord.DataContent = dataContent;
                                    DataCoderVersionRecord.ValueContent = value1 + "." + value2 + "." + value3;
                                }
                                else
                                {
                                    reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                                    reportDataModel.DataContent = dataContent + " Software Revision";
                                    // Versions are shown as three dotted decimal bytes; for
                                    // example, bytes 2,10,3 give "2.10.3".
                                    reportDataModel.ValueContent = value1 + "." + value2 + "." + value3;

                                    reportDataModels.Add(reportDataModel);
                                }
                            }

                            if (ControllerBootLoaderVersionRecord != null)
                            {
                                reportDataModels.Add(ControllerBootLoaderVersionRecord);
                            }

                            if (DataCoderVersionRecord != null)
                            {
                                reportDataModels.Add(DataCoderVersionRecord);
                            }

                            if (ControllerSystemVersionRecord != null)
                            {
                                reportDataModels.Add(ControllerSystemVersionRecord);
                            }

                        }
                        else if (param.Index == 12)
                        {
                            // Data Corder Configuration

                            Dictionary<byte, string> sensorLoggingStates = GetSensorLoggingData();

                            reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);
                            reportDataModel.DataContent = "Data Corder Config Size";

                            if (rawDataRecord.RecordData.Length <= byteIndex)
                            {
                                break;
                            }

                            byte size = rawDataRecord.RecordData[byteIndex];
                            ++byteIndex;
                            reportDataModel.ValueContent = size.ToString();
                            reportDataModels.Add(reportDataModel);

                            reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);
                            reportDataModel.DataContent = "Data Recording Interval";
                            if (rawDataRecord.RecordData.Length <= byteIndex)
                            {
                                break;
                            }

                            byte interval = rawDataRecord.RecordData[byteIndex];
                            ++byteIndex;
                            String valueContent = string.Empty;

                            if (param.ValueDescriptions.ContainsKey(interval))
                            {
                                valueContent = param.ValueDescriptions[interval];
                            }

                            reportDataModel.ValueContent = valueContent;
                            reportDataModels.Add(reportDataModel);

                            if (rawDataRecord.RecordData.Length <= byteIndex)
                            {
                                break;
                            }

                            // total Number of Sensors
                            numOfItems = rawDataRecord.RecordData[byteIndex];
                            ++byteIndex;
                            if (numOfItems == 255)
                            {
                                continue;
                            }

                            byte sensorId = 0;
                            byte lastShift = 0;
                            // Each byte packs four 2-bit sensor states, starting at the lowest
                            // bits. sensorId keeps running across bytes, so byte n covers sensors
                            // 4n to 4n+3.
                            byte shiftBy = 2;
                            for (int i = 0; i < numOfItems; i += 4)
                            {
                                if (rawDataRecord.RecordData.Length <= byteIndex)
                                {
                                    break;
                                }

                                byte tempByte = rawDataRecord.RecordData[byteIndex];
                                ++byteIndex;
                                lastShift = 0;

                                for (int j = 0; j < 4 && i + j < numOfItems; j++)
                                {
                                    reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);

                                    // find the sensor from sensorId and get the 
                                    // display 'FieldName' from there..

                                    var sensor = VELNOLORSensors.Sensors.Find(x => x.Index == sensorId);
                                    // A missing or skipped sensor gives no row but keeps its bit pair.
                                    if (sensor == null || sensor.SkipParam)
                                    {
                                        sensorId++;
                                        lastShift = (byte)(lastShift + shiftBy);
                                        continue;
                                    }
                                    {
                                        reportDataModel.DataContent = sensor.FieldName;
                                        sensorId++;

                                        key = ADXUtilities.GetBitFromByte(tempByte, lastShift, shiftBy);
                                        // lastShift starts at bit 0 for each byte.
                                        lastShift = (byte)(lastShift + shiftBy);
                                        if (sensorLoggingStates.ContainsKey(key))
                                        {
                                            reportDataModel.ValueContent = sensorLoggingStates[key];
                                        }
                                        reportDataModels.Add(reportDataModel);
                                    }
                                }
                            }
                        }
                        break;

                    case ParamValueType.Byte:
                        if (rawDataRecord.RecordData.Length <= byteIndex)
                        {
                            break;
                        }

                        byte tempByte1 = rawDataRecord.RecordData[byteIndex];
                        ++byteIndex;
                        reportDataModel = ADXUtilities.GetByteParsedReportModel(rawDataRecord, param, tempByte1);
                        reportDataModels.Add(reportDataModel);

                        break;

                    case ParamValueType.Byte_BitMap:

                        if (rawDataRecord.RecordData.Length <= byteIndex)
                        {
                            break;
                        }
                        byte data1 = rawDataRecord.RecordData[byteIndex];
                        ++byteIndex;

                        byte shiftStart = 0;
                        // Bits are assigned in the dictionary's enumeration order, bit 0 first, so
                        // that order must follow the bit layout.
                        foreach (KeyValuePair<byte, string> bitMapValue in param.ValueDescriptions)
                        {
                            reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);
                            reportDataModel.DataContent = bitMapValue.Value;
                            byte tempData = ADXUtilities.GetBitFromByte(data1, shiftStart, 1);
                            shiftStart++;
                            reportDataModel.ValueContent = tempData == 1 ? "On" : "Off";
                            reportDataModels.Add(reportDataModel);
                        }

                        break;

                    case ParamValueType.DateTime:

                        reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);
                        reportDataModel.DataContent = param.FieldName;
                        data = new byte[param.Size];

                        if (rawDataRecord.RecordData.Length <= byteIndex + param.Size)
                        {
                            break;
                        }

                        Array.Copy(rawDataRecord.RecordData, byteIndex, data, 0, param.Size);
                        byteIndex = byteIndex + param.Size;
                        uint lTime = BitConverter.ToUInt32(data, 0);
                        String format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.UniversalSortableDateTimePattern;
                        try
                        {
                            // A conversion failure is logged, and the row is still added with no
                            // value.
                            reportDataModel.ValueContent = ADXUtilities.ManagedDateTimeConvertor(lTime).ToString(format);
                        }
                        catch (Exception ex)
                        {
                            CANLogger.WriteLog(ex.StackTrace);
                        }
                        reportDataModels.Add(reportDataModel);

                        break;
                }
            }

            // The rows after the heading are its items.
            for (int item = 1; item < reportDataModels.Count; item++)
                reportDataModels[item].RecordCategory = DataTypeEnum.USBInfo;
            return reportDataModels;
        }

    }
}
