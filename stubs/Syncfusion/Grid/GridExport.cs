// Stand-in for Syncfusion's grid exporters (Syncfusion.UI.Xaml.Grid.Converter: ExportToExcel,
// ExportToPdf, ExcelExportingOptions; SfGridConverter.WPF): write a grid's shown columns and rows
// into a workbook (ClosedXML, through Syncfusion.XlsIO) or into PDF pages (PdfPig, through
// Syncfusion.Pdf).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ClosedXML.Excel;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;

namespace Syncfusion.UI.Xaml.Grid.Converter
{
    public class ExcelExportingOptions
    {
        /// <summary>
        /// Only stored here, since ExportToExcel never reads it, whereas Syncfusion's exporter uses
        /// it to set the file format version of the workbook it builds.
        /// </summary>
        public ExcelVersion ExcelVersion { get; set; } = ExcelVersion.Excel2013;

        /// <summary>Writes the grid's stacked header rows, merged over their columns, above the column headers.</summary>
        public bool ExportStackedHeaders { get; set; }
    }

    public static class GridExportExtensions
    {
        private const float FontSize = 6;
        private const float RowHeight = 9;
        private const int MaxCellChars = 18;

        public static ExcelEngine ExportToExcel(this SfDataGrid grid, ICollectionView view, ExcelExportingOptions options)
        {
            var workbook = new XLWorkbook();
            IXLWorksheet sheet = workbook.Worksheets.Add("Sheet1");
            IReadOnlyList<(string Header, string MappingName)> columns = grid.ExportColumns;
            int row = 1;
            if (options?.ExportStackedHeaders == true)
            {
                foreach (var spans in grid.StackedSpans())
                {
                    foreach (var (first, count, stacked) in spans.Where(s => s.Column != null))
                    {
                        IXLRange range = sheet.Range(row, first + 1, row, first + count);
                        range.Merge();
                        range.FirstCell().Value = stacked.HeaderText;
                        range.Style.Font.Bold = true;
                        range.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    }
                    row++;
                }
            }
            for (int c = 0; c < columns.Count; c++)
            {
                sheet.Cell(row, c + 1).Value = columns[c].Header;
                sheet.Cell(row, c + 1).Style.Font.Bold = true;
            }
            foreach (object item in view ?? grid.View)
            {
                row++;
                for (int c = 0; c < columns.Count; c++)
                {
                    sheet.Cell(row, c + 1).Value = XLCellValue.FromObject(SfDataGrid.CellValue(item, columns[c].MappingName));
                }
            }
            return new ExcelEngine(workbook);
        }

        /// <summary>One table over landscape pages: as many columns as fit the page width go on a
        /// page, the rest on following pages; the column headers repeat on each page.</summary>
        public static PdfDocument ExportToPdf(this SfDataGrid grid)
        {
            var document = new PdfDocument();
            document.PageSettings.Orientation = PdfPageOrientation.Landscape;
            IReadOnlyList<(string Header, string MappingName)> columns = grid.ExportColumns;
            List<string[]> rows = grid.View.Cast<object>()
                .Select(item => columns.Select(c => Convert.ToString(SfDataGrid.CellValue(item, c.MappingName)) ?? "").ToArray())
                .ToList();
            float[] widths = columns
                .Select((c, i) => Math.Min(MaxCellChars, Math.Max(c.Header.Length, rows.Select(r => r[i].Length).DefaultIfEmpty(0).Max())) * FontSize * 0.55f + 4)
                .ToArray();
            System.Drawing.SizeF client = new PdfPage(PdfPageOrientation.Landscape).GetClientSize();
            int rowsPerPage = Math.Max(1, (int)(client.Height / RowHeight) - 1);

            int firstColumn = 0;
            do
            {
                int count = 0;
                float bandWidth = 0;
                while (firstColumn + count < columns.Count && (count == 0 || bandWidth + widths[firstColumn + count] <= client.Width))
                {
                    bandWidth += widths[firstColumn + count++];
                }
                int firstRow = 0;
                do
                {
                    PdfPage page = document.Pages.Add();
                    WriteRow(page, columns.Skip(firstColumn).Take(count).Select(c => c.Header).ToArray(), widths, firstColumn, 0);
                    int line = 1;
                    foreach (string[] cells in rows.Skip(firstRow).Take(rowsPerPage))
                    {
                        WriteRow(page, cells.Skip(firstColumn).Take(count).ToArray(), widths, firstColumn, line++ * RowHeight);
                    }
                    firstRow += rowsPerPage;
                }
                while (firstRow < rows.Count);
                firstColumn += count;
            }
            while (firstColumn < columns.Count);
            return document;
        }

        private static void WriteRow(PdfPage page, string[] cells, float[] widths, int firstColumn, float y)
        {
            float x = 0;
            for (int i = 0; i < cells.Length; i++)
            {
                float width = widths[firstColumn + i];
                string text = cells[i].Length > MaxCellChars ? cells[i].Substring(0, MaxCellChars) : cells[i];
                page.Graphics.DrawRectangle(x, y, width, RowHeight);
                page.Graphics.DrawString(text, FontSize, x + 2, y + 1.5f);
                x += width;
            }
        }
    }
}
