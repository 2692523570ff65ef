/*
 * Reports a trip comment, stored as a zero-terminated string in the record data, as one row. The
 * row's value is either the decoded text or a fixed error message.
 */
namespace VELNOLOR.EventsParser
{
    using System;
    using System.Collections.Generic;
    using Renritia.Common;
    using Renritia.Common.Reports;
    using Renritia.Common.Reports.Models;

    public class Event14
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            string errorText = "Error in Trip Comment Text(Special Characters are present in Recorded Data)";
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();

            ReportDataModel model = ADXUtilities.GetReportModelInstance(rawDataRecord);
            model.RecordCategory = DataTypeEnum.Event;
            model.DataContent = "Trip Comment";

            //Find actual number of bytes in the dynamic event record for the string data
            bool foundNullTerminator = false;
            int indexOfNull = -1;
            // indexOfNull stops at the first zero byte, which is also the text length: {a, b, 0,
            // c} gives 2, so a and b are decoded and c is ignored. With no zero byte, including an
            // empty record, the error text is used.
            for (int index = 0; index < rawDataRecord.RecordData.Length; index++)
            {
                indexOfNull = index;
                if (rawDataRecord.RecordData[index] == 0)
                {
                    foundNullTerminator = true;
                    break;
                }
            }

            string value;
            if (!foundNullTerminator)
            {
                value = errorText;
            }
            else
            {
                byte[] stringBytes = new byte[indexOfNull];
                Array.Copy(rawDataRecord.RecordData, stringBytes, indexOfNull);

                value = Utilities.ByteToString(stringBytes);
                // If any char in the text takes more than one UTF-8 byte, trailing '\0' chars are
                // trimmed, and a leading '\0' replaces the whole value with the error text.
                if (!ADXUtilities.IsASCII(value))
                {
                    value = value.TrimEnd('\0');
                    if (value.StartsWith('\0'))
                    {
                        value = errorText;
                    }
                }
            }

            model.ValueContent = value;

            reportDataModels.Add(model);

            return reportDataModels;
        }
    }
}
