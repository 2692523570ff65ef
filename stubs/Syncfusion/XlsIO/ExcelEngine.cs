// Stand-in for Syncfusion.XlsIO (ExcelEngine, its application's Workbooks, ExcelVersion): the workbook
// a grid export fills, saved as an .xlsx file with ClosedXML.
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public enum ExcelVersion
    {
        Excel2013
    }

    public class ExcelEngine
    {
        internal ExcelEngine(XLWorkbook workbook)
        {
            Excel = new ExcelApplication(new Workbook(workbook));
        }

        public ExcelApplication Excel { get; }
    }

    public class ExcelApplication
    {
        internal ExcelApplication(Workbook workbook)
        {
            Workbooks = new List<Workbook> { workbook };
        }

        public IReadOnlyList<Workbook> Workbooks { get; }
    }

    public class Workbook
    {
        private readonly XLWorkbook _workbook;

        internal Workbook(XLWorkbook workbook)
        {
            _workbook = workbook;
        }

        /// <summary>Writes the workbook in the Excel 2007+ (.xlsx) format, whatever the file's extension.</summary>
        public void SaveAs(string fileName)
        {
            using (FileStream file = File.Create(fileName))
            {
                _workbook.SaveAs(file);
            }
        }
    }
}
