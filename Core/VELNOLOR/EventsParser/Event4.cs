/*
 * Decodes a configuration change record into a Configuration Changed heading followed by one entry
 * per configuration value present. The first two bytes give a count of valid bits, and a bitmap of
 * that many bits follows. Values are then packed only for parameters whose bit is set, in the
 * order of SystemConfigReportData.ConfigurationRecordDataParams. A single offset walks the record,
 * so each parameter must consume exactly its own bytes for the next one to line up. All entries
 * after the heading are finally marked as USB info.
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
    public class Event4
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> lstParsedData = new List<ReportDataModel>();

            ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
            reportDataModel.DataContent = "Configuration Changed";
            reportDataModel.RecordCategory = DataTypeEnum.TextData;
            lstParsedData.Add(reportDataModel);

            int offset = 0;

            // Parameters whose bit enum value is 0xFF have no bitmap bit and are left out. FindAll
            // keeps the source order, and that order fixes the byte layout.
            List<RecordDataParam> bitEnumParams = SystemConfigReportData.ConfigurationRecordDataParams.FindAll(x => x.ParamBitEnumValue != 0xFF);


            //Check to see if he configuration record has atleast 2 bytes
            if (rawDataRecord.RecordData.Length > offset + 2)
            {
                //Decode the offsets of the configuration data from the bit maps
                byte[] validBitCountBytes = new byte[] { rawDataRecord.RecordData[0], rawDataRecord.RecordData[1] };
                offset += 2;

                // BitConverter reads in platform byte order, so on little-endian machines the
                // bytes 0x10 0x00 give 16.
                uint validBitCount = BitConverter.ToUInt16(validBitCountBytes, 0);

                // The count is passed on as a byte below, so a value above 255 cannot be
                // represented. In that case the whole result, heading included, is discarded.
                if(validBitCount > 255)
                {
                    lstParsedData.Clear();
                    return lstParsedData;
                }
                //Total bytes are calculated using the bitwise operation mentioned in the ADXUtilities
                byte totalBitMapbytes = ADXUtilities.GetTotalBitMapBytes((byte)validBitCount);
                byte[] bitMapBytes = new byte[totalBitMapbytes];

                //fetch the bit maps
                Array.Copy(rawDataRecord.RecordData, offset, bitMapBytes, 0, totalBitMapbytes);

                // BitArray numbers bits from the least significant bit of its first byte. After
                // the reverse, bit n is therefore bit n mod 8 of byte n/8 counted back from the
                // end of the received bitmap.
                Array.Reverse(bitMapBytes);
                offset += totalBitMapbytes;

                //convert the byte[] to bitarray
                BitArray bitsArray = new BitArray(bitMapBytes);

                //now iterate over the config records for decoding
                foreach (RecordDataParam param in bitEnumParams)
                {
                    // A skipped parameter still occupies Size bytes in the record, whether or not
                    // its bit is set.
                    if (param.SkipParam)
                    {
                        offset += param.Size;
                        continue;
                    }
                    //check if the param size expected is less than the data present - bounds checking
                    if (rawDataRecord.RecordData.Length > offset + param.Size - 1
                       && param.ParamBitEnumValue >= 0 && param.ParamBitEnumValue < bitsArray.Length &&
                       bitsArray.Get(param.ParamBitEnumValue))
                    {
                        // A parameter whose bit is clear, or whose bytes would run past the
                        // record, consumes nothing, so the offset stays put for the next
                        // parameter. Value types other than Byte and Float are not advanced over
                        // either.
                        switch (param.ValueType)
                        {
                            case ParamValueType.Byte:
                                // A Byte parameter advances exactly one byte, whatever its Size.
                                byte configDataByte = rawDataRecord.RecordData[offset];
                                offset += 1;

                                if (param.SkipParam)
                                {
                                    continue;
                                }
                                reportDataModel = ADXUtilities.GetByteParsedReportModel(rawDataRecord, param, configDataByte);

                                lstParsedData.Add(reportDataModel);

                                break;
                            case ParamValueType.Float:
                                // Size bytes are copied into a four-byte buffer. A Size below 4
                                // leaves the upper bytes zero, and a Size above 4 makes Array.Copy
                                // throw.
                                byte[] configData = new byte[4];
                                Array.Copy(rawDataRecord.RecordData, offset, configData, 0, param.Size);
                                offset += param.Size;
                                float configParam = BitConverter.ToSingle(configData, 0);

                                reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, param.ParameterUnitType);
                                if (param.ParameterUnitType == ParameterUnitType.Temperature 
                                    || param.ParameterUnitType == ParameterUnitType.Pressure)
                                {
                                    reportDataModel.SensorValue = (Double)configParam;
                                }
                                if (param.ParameterUnitType == ParameterUnitType.Temperature)
                                {
                                    // Temperatures at or beyond plus or minus 1024 are shown as
                                    // out of range instead of a number, while SensorValue still
                                    // gets the raw value.
                                    if (configParam >= 1024)
                                        reportDataModel.ValueContent = "Out of Range High";
                                    else if (configParam <= -1024)
                                        reportDataModel.ValueContent = "Out of Range Low";
                                    else
                                        reportDataModel.ValueContent = string.Format(Utilities.culture, "{0:0.0}", configParam);
                                }
                                else
                                    reportDataModel.ValueContent = string.Format(Utilities.culture, "{0:0.0}", configParam);

                                reportDataModel.DataContent = param.FieldName;

                                lstParsedData.Add(reportDataModel);
                                break;
                        }
                    }
                }
            }

            // The rows after the heading are its items.
            for (int item = 1; item < lstParsedData.Count; item++)
                lstParsedData[item].RecordCategory = DataTypeEnum.USBInfo;
            return lstParsedData;
        }
    }
  
}
