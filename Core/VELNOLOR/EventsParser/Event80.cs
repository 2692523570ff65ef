/*
 * Decodes a module-serial-number-change record: byte 0 is an item count, and each item is a
 * node-id byte followed by a 12-byte serial. Node ids are named through
 * SharedReportData.GetNodeIdDictionary. The result is a header row plus one row per known node
 * whose serial fits in the remaining data.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    public class Event80
    {

        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();
            int byteIndex = 0;

            // Empty data returns an empty list with no header.
            if (rawDataRecord.RecordData.Length <= byteIndex)
            {
                return reportDataModels;
            }
            int numOfItems = rawDataRecord.RecordData[byteIndex];
            ++byteIndex;
            // A count of 255 is treated as "no items", and the method returns before even the
            // header row is created.
            if (numOfItems == 255)
            {
                return reportDataModels;
            }
            ReportDataModel first = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
            first.RecordCategory = DataTypeEnum.Events;
            first.DataContent = "Module Serial Number changed";
            reportDataModels.Add(first);
            byte key;
            for (int mN = 0; mN < numOfItems; mN++)
            {
                // Once the data runs out, the remaining iterations do nothing rather than return.
                if (rawDataRecord.RecordData.Length > byteIndex)
                {
                    key = rawDataRecord.RecordData[byteIndex];
                    ++byteIndex;

                    if (SharedReportData.GetNodeIdDictionary().ContainsKey(key))
                    {
	                    ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
	                    string dataContent = SharedReportData.GetNodeIdDictionary()[key] + " Serial Number";
	                    reportDataModel.DataContent = dataContent;
	
	                    byte[] data = new byte[12];
	
	                    // The serial must fit within the remaining data. Otherwise the row
	                    // is dropped and the index is not advanced.
	                    if (rawDataRecord.RecordData.Length >= byteIndex + 12)
	                    {
	                        Array.Copy(rawDataRecord.RecordData, byteIndex, data, 0, 12);
	                        byteIndex = byteIndex + 12;
	                        // Trailing NULs are trimmed. A serial that still begins with NUL, such
	                        // as a NUL followed by "AB" and nine NULs, keeps the row but gets no
	                        // ValueContent. An all-NUL serial trims to an empty string and is
	                        // stored as that empty value.
	                        string value = Utilities.ByteToString(data);
	                        value = value.TrimEnd('\0');
	                        if (!value.StartsWith('\0'))
	                        {
	                            reportDataModel.ValueContent = value;
	                        }
	                        reportDataModels.Add(reportDataModel);
	                    }

                    }
                    else
                    {
                        // An unknown node id still skips its 12 serial bytes so the next node id
                        // is read from the right offset.
                        byteIndex = byteIndex + 12;
                    }

                }
            }

            return reportDataModels;
        }
    }
}
