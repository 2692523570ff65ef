using System;
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;
using Renritia.Common;

namespace VELNOLOR.Export
{
    /// <summary>
    /// Writes report tables to an Excel workbook (.xlsx content), one worksheet per table.
    /// </summary>
    public class ExcelExport
    {
        /// <summary>
        /// Each dictionary entry becomes a worksheet named by its key, the file information sheets
        /// first, then the event and sensor sheets. Array cell [r, c] goes to row r+1, column c+1;
        /// null cells stay empty. The workbook is written through a stream, so the file keeps
        /// whatever name the caller chose (the save dialog offers .xls). Returns false when the
        /// file cannot be written.
        /// </summary>
        public bool CreateExcel(string filePath, Dictionary<string, object[,]> sheets, Dictionary<string, object[,]> eventSensorSheets)
        {
            try
            {
                using (var workbook = new XLWorkbook())
                {
                    foreach (var table in new[] { sheets, eventSensorSheets })
                    {
                        if (table == null)
                            continue;

                        foreach (var sheet in table)
                        {
                            var worksheet = workbook.AddWorksheet(sheet.Key);
                            for (int r = 0; r < sheet.Value.GetLength(0); r++)
                            {
                                for (int c = 0; c < sheet.Value.GetLength(1); c++)
                                {
                                    if (sheet.Value[r, c] != null)
                                        worksheet.Cell(r + 1, c + 1).Value = sheet.Value[r, c].ToString();
                                }
                            }
                            worksheet.Columns().AdjustToContents();
                        }
                    }

                    using (var stream = File.Create(filePath))
                    {
                        workbook.SaveAs(stream);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                CANLogger.WriteLog(string.Format("ExcelExport CreateExcel {0} \n {1}", ex.Message, ex.StackTrace));
                return false;
            }
        }
    }
}
