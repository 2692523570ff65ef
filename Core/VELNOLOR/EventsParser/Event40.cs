/*
 * Builds one Intelliset Name entry whose value is the record's bytes up to the first zero byte.
 * The value falls back to an error text when no zero byte is found, or when the decoded text fails
 * the ASCII check and begins with a null character.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    class Event40
    {
        /// <summary>
        /// This event gets called when intelliset name is changed.
        /// </summary>
        /// <param name="rawDataRecord"></param>
        /// <returns></returns>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> lstParsedData = new List<ReportDataModel>();

            string reportContent = "Error in Intelliset Name(Special Characters are present in Recorded Data)";


            bool zeroFound = false;
            int zeroIndex=-1;
            // zeroIndex stops on the first zero byte, so it also equals the name length. For the
            // bytes 'A', 'B', 0 it is 2 and the name is AB. An empty record never enters the loop
            // and leaves zeroFound false.
            for (int index = 0; index < rawDataRecord.RecordData.Length; index++)
            {
                zeroIndex = index;
                if (rawDataRecord.RecordData[index] == 0)
                {
                    zeroFound = true;
                    break;
                }
            }

            if (zeroFound)
            {
                byte[] rawData = new byte[zeroIndex];
                Array.Copy(rawDataRecord.RecordData,rawData, zeroIndex);
                reportContent = Utilities.ByteToString(rawData);
                // Text that fails IsASCII is kept once trailing nulls are trimmed, unless it still
                // begins with a null character.
                if (!ADXUtilities.IsASCII(reportContent))
                {
                    reportContent = reportContent.TrimEnd('\0');
                    if (reportContent.StartsWith('\0'))
                    {
                        reportContent = "Error in Intelliset Name(Special Characters are present in Recorded Data)";
                    }
                }
            }

            ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
            reportDataModel.RecordCategory = DataTypeEnum.TextData;
            reportDataModel.DataContent = "Intelliset Name";
            reportDataModel.ValueContent = reportContent;
            lstParsedData.Add(reportDataModel);

            return lstParsedData;
        }
    }
}
