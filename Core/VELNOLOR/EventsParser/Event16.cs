/*
 * Reports a control mode change as a heading row, then rows for the changed fields. The first
 * record byte is a bitmap of which fields follow. Each set bit, taken from bit 0 upward, consumes
 * the next byte in order, and the matching SharedReportData table turns that byte into a name. Any
 * exception, such as the bitmap claiming more bytes than the record holds, ends parsing and
 * returns the rows already added.
 */
namespace VELNOLOR.EventsParser
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Renritia.Common;
    using Renritia.Common.Reports;
    using Renritia.Common.Reports.Models;

    internal class Event16
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();
            try
            {
                // The record needs at least the bitmap and one field byte; otherwise there are no
                // rows, not even the heading.
                if (rawDataRecord.RecordData.Length < 2)
                {
                    return reportDataModels;
                }

                ReportDataModel model = ADXUtilities.GetReportModelInstance(rawDataRecord);
                model.RecordCategory = DataTypeEnum.Event;
                model.DataContent = "Control Mode Changed";
                reportDataModels.Add(model);

                // Cursor over the field bytes; the increment below moves it past the bitmap to
                // byte 1.
                byte index = 0;

                byte[] dataBytes = new byte[1];
                Array.Copy(new byte[] { rawDataRecord.RecordData[0] }, 0, dataBytes, 0, 1);

                byte currentValue;

                index++;
                BitArray changeData = new BitArray(dataBytes);

                // Bits 0 to 6 are tested and bit 7 is never looked at. Bitmap 0x0D sets bits 0, 2
                // and 3, so bytes 1, 2 and 3 give the special information, temperature control
                // mode and selected run mode rows.
                for (int counter = 0; counter < 7; counter++)
                {
                    if (changeData.Get(counter))
                    {
                        switch (counter)
                        {
                            case 0:
                                currentValue = rawDataRecord.RecordData[index];
                                index++;
                                model = ADXUtilities.GetReportModelInstance(rawDataRecord);
                                model.DataContent = "Control Mode Special Information";
                                model.ValueContent = SharedReportData.GetControlModeSpecialInformation()[currentValue];
                                reportDataModels.Add(model);
                                break;

                            // Bit 1 consumes its byte without adding a row, which keeps the cursor
                            // aligned for the fields after it.
                            case 1:
                                currentValue = rawDataRecord.RecordData[index];
                                index++;
                                break;

                            case 2:
                                currentValue = rawDataRecord.RecordData[index];
                                index++;
                                model = ADXUtilities.GetReportModelInstance(rawDataRecord);
                                model.DataContent = "Temperature Control Modes";
                                model.ValueContent = SharedReportData.GetTempControlModes()[currentValue];
                                reportDataModels.Add(model);
                                break;

                            case 3:
                                currentValue = rawDataRecord.RecordData[index];
                                index++;
                                model = ADXUtilities.GetReportModelInstance(rawDataRecord);
                                model.DataContent = "Selected Run Mode";
                                model.ValueContent = SharedReportData.GetSelectedRunModes()[currentValue];
                                reportDataModels.Add(model);
                                break;

                            case 4:
                                currentValue = rawDataRecord.RecordData[index];
                                index++;
                                model = ADXUtilities.GetReportModelInstance(rawDataRecord);
                                model.DataContent = "Actual Run Mode";
                                model.ValueContent = SharedReportData.GetActualRunModes()[currentValue];
                                reportDataModels.Add(model);
                                break;

                            // Bits 5 and 6 land here and consume no byte.
                            default:
                                break;
                        }
                    }
                }

                return reportDataModels;
            }
            catch (Exception)
            {
            }

            return reportDataModels;
        }
    }
}
