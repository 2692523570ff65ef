/*
 * Decodes an IO dump record by walking the layout fields of SystemConfigReportData.IODump in Index
 * order, with one read cursor over the record bytes. Header fields give the IO type and a
 * valid-bit count for each group. Each BitMap field selects the matching AI, AO, DI or DO members
 * of SystemConfigReportData.AAXDataParams and consumes a bitmap; for AI, DI and DO it also sets
 * their Enable flags. The values field that follows reads that group's values into report entries.
 * Any exception stops decoding, and the entries built so far are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    /// <summary>
    /// Returns IO Dump state like AI AO etc
    /// </summary>
    public class Event66
    {
        /// <summary>
        /// Returns IO Dump state like AI AO etc
        /// </summary>
        /// <param name="rawDataRecord"></param>
        /// <returns></returns>
        public static List<ReportDataModel> ParseEvent( ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> lstParsedData = new List<ReportDataModel>();
            try
            {
                // allParams describes the record layout field by field. selectedParams holds the
                // candidate parameters that the bitmaps switch on and the values fields fill.
                List<RecordDataParam> allParams = SystemConfigReportData.IODump;
                List<RecordDataParam> selectedParams = SystemConfigReportData.AAXDataParams;

                int paramsCount = allParams.Count;

                // index is the single read cursor into data. Every field below advances it by
                // exactly the bytes it consumes, so a field that consumes the wrong count shifts
                // all later fields.
                byte [] data = rawDataRecord.RecordData;
                string ioType = "";
                List<RecordDataParam> paramsToProcess = null;
               
                // The valid-bit counts come from header fields and later size the matching
                // bitmaps, so those header fields must come earlier in the layout. A count that is
                // still 0 is passed as 0 to GetTotalBitMapBytes.
                int AIValidBits = 0, AOValidBits = 0, DIValidBits = 0, DOValidBits = 0;
                int index = 0;
               

                // Fields are visited in Index order from 0 to Count-1, not in list order. A
                // missing Index makes Find return null, and the resulting exception ends decoding
                // through the catch below.
                for (int iterator = 0; iterator < paramsCount; iterator++)
                {
                    RecordDataParam param = allParams.Find(x => x.Index == iterator);

                    if(param.FieldName == "ID")
                    {
                        // The ID field skips one byte without reading it.
                        index = index + 1;
                    }
                    if (param.FieldName == "BitMapAI")
                    {
                        // The type field must have decoded to Analog input. Otherwise the whole
                        // loop stops here and only the entries already built are returned.
                        if(ioType != "Analog input")
                        {
                            break;  //not processing other params for not "Analog input" type
                        }
                        // Group members are ordered by Index, so bitmap position i lines up with
                        // paramsToProcess[i].
                        paramsToProcess = selectedParams.Where(x => x.IODump == IODumpType.AI).OrderBy(x => x.Index).ToList();
                        byte[] bitMapData = new byte[ADXUtilities.GetTotalBitMapBytes((byte)AIValidBits)];
                        // Array.Copy throws when the bitmap would run past the end of the record,
                        // which also ends decoding through the catch.
                        Array.Copy(data, index, bitMapData, 0, bitMapData.Length);
                        index = index + bitMapData.Length;

                        var boolArrAI = ADXUtilities.ByteToStringConversion(bitMapData);

                        Array.Reverse(boolArrAI);

                        // Position i of the reversed array sets Enable on paramsToProcess[i].
                        // Positions beyond the group are ignored, and members beyond the array
                        // keep their earlier Enable value.
                        for (int paramIterator = 0; paramIterator < boolArrAI.Length; paramIterator++)
                        {
                            if (paramIterator < paramsToProcess.Count)
                            {
                                if (boolArrAI[paramIterator] == '1')
                                {
                                    // Enable is written on the RecordDataParam objects themselves,
                                    // which ToList does not copy. The flags therefore stay on the
                                    // objects obtained from AAXDataParams and drive the DIValues
                                    // and DOValues blocks.
                                    paramsToProcess[paramIterator].Enable = true;
                                }
                                else
                                {
                                    paramsToProcess[paramIterator].Enable = false;
                                }
                            }
                        }
                    }
                    else if (param.FieldName == "BitMapAO")
                    {
                        // For AO the bitmap is only skipped and its bits are not read. AO Enable
                        // flags keep whatever value they had, and AOValues reports every AO member
                        // anyway.
                        paramsToProcess = selectedParams.Where(x => x.IODump == IODumpType.AO).OrderBy(x => x.Index).ToList();
                        byte[] bitMapData = new byte[ADXUtilities.GetTotalBitMapBytes((byte)AOValidBits)];
                        Array.Copy(data, index, bitMapData, 0, bitMapData.Length);
                        index = index + bitMapData.Length;
                        
                    }
                    else if (param.FieldName == "BitMapDI")
                    {
                        // Works like the AI bitmap, but without any check on the IO type.
                        paramsToProcess = selectedParams.Where(x => x.IODump == IODumpType.DI).OrderBy(x => x.Index).ToList();
                        byte[] bitMapData = new byte[ADXUtilities.GetTotalBitMapBytes((byte)DIValidBits)];
                        Array.Copy(data, index, bitMapData, 0, bitMapData.Length);
                        index = index + bitMapData.Length;

                        var boolArrDI = ADXUtilities.ByteToStringConversion(bitMapData);

                        Array.Reverse(boolArrDI);

                        for (int paramIterator = 0; paramIterator < boolArrDI.Length; paramIterator++)
                        {
                            if (paramIterator < paramsToProcess.Count)
                            {
                                if (boolArrDI[paramIterator] == '1')
                                {
                                    paramsToProcess[paramIterator].Enable = true;
                                }
                                else
                                {
                                    paramsToProcess[paramIterator].Enable = false;
                                }
                            }
                        }
                    }
                    else if (param.FieldName == "BitMapDO")
                    {
                        paramsToProcess = selectedParams.Where(x => x.IODump == IODumpType.DO).OrderBy(x => x.Index).ToList();
                        byte[] bitMapData = new byte[ADXUtilities.GetTotalBitMapBytes((byte)DOValidBits)];
                        Array.Copy(data, index, bitMapData, 0, bitMapData.Length);
                        index = index + bitMapData.Length;
                       
                        var boolArrDO = ADXUtilities.ByteToStringConversion(bitMapData);

                        Array.Reverse(boolArrDO);

                        for (int paramIterator = 0; paramIterator < boolArrDO.Length; paramIterator++)
                        {
                            if (paramIterator < paramsToProcess.Count)
                            {
                                if (boolArrDO[paramIterator] == '1')
                                {
                                    paramsToProcess[paramIterator].Enable = true;
                                }
                                else
                                {
                                    paramsToProcess[paramIterator].Enable = false;
                                }
                            }
                        }

                    }
                    else if (param.FieldName == "Values")
                    {
                        // Values reports every member of the group last selected by a BitMap
                        // field, enabled or not, at two bytes each. Before any BitMap field,
                        // paramsToProcess is null and decoding ends through the catch.
                        for (int paramIterator = 0; paramIterator < paramsToProcess.Count; paramIterator++)
                        {
                            float parameter = 32;
                            var iParam = paramsToProcess[paramIterator];

                            // The buffer is Size bytes long but only two bytes are copied into it.
                            // Size must therefore be at least 2, and any extra bytes stay zero
                            // without affecting ToInt16.
                            byte [] bytearr = new byte[iParam.Size];
                            Array.Copy(data, index, bytearr, 0, 2);
                            index = index + 2;
                            // The raw signed 16-bit value is scaled by 1/32. On little-endian
                            // platforms the bytes 0x40 0x01 give 320, and so 10.0.
                            parameter = BitConverter.ToInt16(bytearr, 0) / 32f;

                            ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
                            reportDataModel.DataContent = iParam.Abbrevation;
                            reportDataModel.ParameterUnitValueType = iParam.ParameterUnitType;
                            reportDataModel.SensorValue = (Double)parameter;
                            // Entries from this field are tagged AI, whichever group they came
                            // from.
                            reportDataModel.IODump = IODumpType.AI;
                            // No culture is passed, so the current culture's decimal separator is
                            // used.
                            reportDataModel.ValueContent = string.Format("{0:0.0}", parameter);
                            lstParsedData.Add(reportDataModel);
                        }
                    }
                    else if (param.FieldName == "AOValues")
                    {
                        for (int paramIterator = 0; paramIterator < paramsToProcess.Count; paramIterator++)
                        {
                            var iParam = paramsToProcess[paramIterator];
                            byte[] bytearr = new byte[iParam.Size];
                            Array.Copy(data, index, bytearr, 0, 2);
                            index = index + 2;
                            // AO values are reported as the raw signed 16-bit integer, with no
                            // scaling.
                            var aoValue = BitConverter.ToInt16(bytearr, 0);

                            ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
                            reportDataModel.DataContent = iParam.Abbrevation;
                            reportDataModel.ParameterUnitValueType = iParam.ParameterUnitType;
                            reportDataModel.SensorValue = (Double)aoValue;
                            reportDataModel.IODump = IODumpType.AO;
                            reportDataModel.ValueContent = aoValue.ToString();
                            lstParsedData.Add(reportDataModel);
                        }
                    }
                    else if (param.FieldName == "DIValues")
                    {
                        // The DI states form a second bitmap, sized like BitMapDI's and read after
                        // it. Position i gives the state of member i.
                        byte[] bitMapData = new byte[ADXUtilities.GetTotalBitMapBytes((byte)DIValidBits)];
                        Array.Copy(data, index, bitMapData, 0, bitMapData.Length);
                        index = index + bitMapData.Length;

                        var boolArrDI = ADXUtilities.ByteToStringConversion(bitMapData);
                        Array.Reverse(boolArrDI);

                        // Only members enabled by the earlier BitMapDI appear. An enabled member
                        // with no position in the bitmap is reported as 0.
                        for (int paramIterator = 0; paramIterator < paramsToProcess.Count; paramIterator++)
                        {
                            var par = paramsToProcess[paramIterator];
                            if (par.Enable)
                            {
                                ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
                                reportDataModel.DataContent = par.Abbrevation;
                                reportDataModel.IODump = IODumpType.DI;
                                reportDataModel.ParameterUnitValueType = par.ParameterUnitType;
                                reportDataModel.ValueContent = "0";

                                if (paramIterator < boolArrDI.Length)
                                {
                                    if (boolArrDI[paramIterator] == '1')
                                        reportDataModel.ValueContent = "1";
                                    else
                                        reportDataModel.ValueContent = "0";
                                }
                                lstParsedData.Add(reportDataModel);
                            }
                        }
                    }
                    else if (param.FieldName == "DOValues")
                    {                        
                        // DO states follow the same rules as DIValues, sized by DOValidBits and
                        // filtered by the Enable flags set at BitMapDO.
                        byte[] bitMapData = new byte[ADXUtilities.GetTotalBitMapBytes((byte)DOValidBits)];
                        Array.Copy(data, index, bitMapData, 0, bitMapData.Length);
                        index = index + bitMapData.Length;

                        var boolArrDO = ADXUtilities.ByteToStringConversion(bitMapData);

                        Array.Reverse(boolArrDO);
                        for (int paramIterator = 0; paramIterator < paramsToProcess.Count; paramIterator++)
                        {
                            var par = paramsToProcess[paramIterator];
                            if (par.Enable)
                            {
                                ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
                                reportDataModel.DataContent = par.Abbrevation;
                                reportDataModel.IODump = IODumpType.DO;
                                reportDataModel.ParameterUnitValueType = par.ParameterUnitType;
                                reportDataModel.ValueContent = "0";

                                if (paramIterator < boolArrDO.Length)
                                {
                                    if (boolArrDO[paramIterator] == '1')
                                        reportDataModel.ValueContent = "1";
                                    else
                                        reportDataModel.ValueContent = "0";
                                }
                                lstParsedData.Add(reportDataModel);
                            }
                        }
                    }
                    else
                    {
                        // Any field whose name contains Type reads one byte. An unknown code
                        // leaves ioType unchanged but still advances the cursor.
                        if (param.FieldName.Contains("Type"))
                        {
                            byte[] bytearr = new byte[1];
                            Array.Copy(data, index, bytearr, 0, 1);
                            if(param.ValueDescriptions.ContainsKey(bytearr[0]))
                            {
                                ioType = param.ValueDescriptions[bytearr[0]];
                            }
                            index = index + 1;
                        }
                        // Each count field reads one byte, 0 to 255, and stores it for its group's
                        // bitmap. The AI count is the field named ValidBits.
                        if (param.FieldName.Equals("ValidBits"))
                        {
                            byte[] bytearr = new byte[1];
                            Array.Copy(data, index, bytearr, 0, 1);
                            index = index + 1;
                            AIValidBits = Convert.ToInt32(bytearr[0]);
                        }
                        if (param.FieldName.Equals("AOValidBits"))
                        {
                            byte[] bytearr = new byte[1];
                            Array.Copy(data, index, bytearr, 0, 1);
                            index = index + 1;
                            AOValidBits = Convert.ToInt32(bytearr[0]);
                        }
                        if (param.FieldName.Equals("DIValidBits"))
                        {
                            byte[] bytearr = new byte[1];
                            Array.Copy(data, index, bytearr, 0, 1);
                            index = index + 1;
                            DIValidBits = Convert.ToInt32(bytearr[0]);
                        }
                        if (param.FieldName.Equals("DOValidBits"))
                        {
                            byte[] bytearr = new byte[1];
                            Array.Copy(data, index, bytearr, 0, 1);
                            index = index + 1;
                            DOValidBits = Convert.ToInt32(bytearr[0]);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached either normally or after any exception, returning the entries built up to
            // that point.
            return lstParsedData;
        }
    }

}
