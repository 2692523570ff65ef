/*
 * Decodes the raw bytes of an event-7 record into report rows: a header row naming the event, then
 * rows for pretrip type, pretrip result, test count, per-outcome test tallies and ambient air
 * temperature. A running byte index walks the data in that fixed order. Before each stage the
 * length is checked, and if the record is too short, the rows built so far are returned, so a
 * truncated record yields a partial report.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    public class Event7
    {
        /// <summary>
        /// Expected layout is byte 0 pretrip type, byte 1 pretrip result, byte 2 test count N, then
        /// N per-test result bytes, then a 4-byte float. For example, data 0,1,2,1,0 followed by
        /// four float bytes gives these rows: header, Standard, Failed and Completed, No. of Tests
        /// 2, Pass 1, Fail 1 and the temperature.
        /// </summary>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();
            ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
            reportDataModel.RecordCategory = DataTypeEnum.Events;
            reportDataModel.DataContent = ReportEvents.GetVELNOLOREventsList[7];
            reportDataModels.Add(reportDataModel);
            int byteIndex = 0;
            string strValue = string.Empty;

            // Empty data is the one case that also removes the header row, so the caller gets an
            // empty list rather than a bare header.
            if (rawDataRecord.RecordData.Length <= byteIndex)
            {
                reportDataModels.Clear();
                return reportDataModels;
            }

            // Type of Pretrip
            byte preTripType = rawDataRecord.RecordData[byteIndex];
            // A code outside 0–3 leaves strValue empty, so no row is added. The index is still
            // advanced past the byte, which keeps later fields aligned.
            switch (preTripType)
            {
                case 0:
                    strValue = "Standard";
                    break;
                case 1:
                    strValue = "Long";
                    break;
                case 2:
                    strValue = "Standard With EES";
                    break;
                case 3:
                    strValue = "EES Only";
                    break;
            }
            ++byteIndex;

            if (strValue != string.Empty)
            {
                reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                reportDataModel.DataContent = "Type of Pretrip";
                reportDataModel.ValueContent = strValue;
                reportDataModels.Add(reportDataModel);
            }

            // Each later length check only returns early and keeps the rows already added.
            if (rawDataRecord.RecordData.Length < byteIndex + 1)
            {
                return reportDataModels;
            }

            // Pretrip Results
            strValue = string.Empty;
            preTripType = rawDataRecord.RecordData[byteIndex];
            // A result code outside 0–5 adds no row but still consumes its byte.
            switch (preTripType)
            {
                case 0:
                    strValue = "Passed";
                    break;
                case 1:
                    strValue = "Failed and Completed";
                    break;
                case 2:
                    strValue = "Failed and Not Completed";
                    break;
                case 3:
                    strValue = "Cannot Start";
                    break;
                case 4:
                    strValue = "Aborted by User";
                    break;
                case 5:
                    strValue = "In Progress";
                    break;
            }

            ++byteIndex;

            if (strValue != string.Empty)
            {
                reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                reportDataModel.DataContent = "Pretrip Results";
                reportDataModel.ValueContent = strValue;
                reportDataModels.Add(reportDataModel);
            }


            if (rawDataRecord.RecordData.Length < byteIndex + 1)
            {
                return reportDataModels;
            }

            // TestsCount
            byte testsCount = rawDataRecord.RecordData[byteIndex];
            ++byteIndex;
            reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
            reportDataModel.DataContent = "No. of Tests";
            reportDataModel.ValueContent = testsCount.ToString();
            reportDataModels.Add(reportDataModel);

            strValue = string.Empty;
            // pass,fail,aborted and not performed test values
            int passTestsCount = 0;
            int failTestsCount = 0;
            int abortedTestsCount = 0;
            int notPerformedTestsCount = 0;

            // TestResults
            for (byte index = 0; index < testsCount; index++, byteIndex++)
            {
                if (rawDataRecord.RecordData.Length < byteIndex + 1)
                {
                    return reportDataModels;
                }

                byte result = rawDataRecord.RecordData[byteIndex];

                // Here 0 counts as a fail and 1 as a pass, the reverse of the Pretrip Results
                // codes above. Values above 3 are ignored, so the four tallies can sum to less
                // than testsCount.
                switch (result)
                {
                    case 0:
                        failTestsCount++;
                        break;
                    case 1:
                        passTestsCount++;
                        break;
                    case 2:
                        abortedTestsCount++;
                        break;
                    case 3:
                        notPerformedTestsCount++;
                        break;
                    default:
                        break;
                }
            }

            // Only non-zero tallies get a row. With three results of 1, 1 and 3, only "Pass" with
            // 2 and "Not Performed" with 1 appear.
            if (passTestsCount != 0)
            {
                reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                reportDataModel.DataContent = "Pass: Test(s) ";
                reportDataModel.ValueContent = passTestsCount.ToString();
                reportDataModels.Add(reportDataModel);
            }

            if (failTestsCount != 0)
            {
                reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                reportDataModel.DataContent = "Fail: Test(s) ";
                reportDataModel.ValueContent = failTestsCount.ToString();
                reportDataModels.Add(reportDataModel);
            }

            if (abortedTestsCount != 0)
            {
                reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                reportDataModel.DataContent = "Aborted: Test(s) ";
                reportDataModel.ValueContent = abortedTestsCount.ToString();
                reportDataModels.Add(reportDataModel);
            }

            if (notPerformedTestsCount != 0)
            {
                reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                reportDataModel.DataContent = "Not Performed: Test(s) ";
                reportDataModel.ValueContent = notPerformedTestsCount.ToString();
                reportDataModels.Add(reportDataModel);
            }

            // The temperature needs four whole bytes after the test results; three leftover bytes
            // produce no temperature row.
            if (rawDataRecord.RecordData.Length < byteIndex + 4)
            {
                return reportDataModels;
            }

            // Ambient Air Temperature
            byte[] bArray = new byte[4];
            Array.Copy(rawDataRecord.RecordData, byteIndex, bArray, 0, 4);
            // BitConverter reads the float in the machine's byte order. The value is then
            // formatted with two decimals using Utilities.culture.
            float floatValue = BitConverter.ToSingle(bArray, 0);
            strValue = String.Format(Utilities.culture, "{0:0.00}", floatValue);
            reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
            reportDataModel.DataContent = "Ambient Air Temperature";
            reportDataModel.ValueContent = strValue;
            reportDataModels.Add(reportDataModel);

            return reportDataModels;
        }
    }
}
