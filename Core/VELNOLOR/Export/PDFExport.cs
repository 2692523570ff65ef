using System.Collections.Generic;
using System.IO;
using System.Text;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace VELNOLOR.Export
{
    /// <summary>
    /// Writes a text report as fixed-width lines in Courier on A4 pages. Lines are collected by
    /// WriteLineToPDF and the file is written by EndPDFFile.
    /// </summary>
    public class PDFExport
    {
        private const double Margin = 40;

        private readonly string mFilePath;
        private readonly int mLinesPerPage;
        private readonly int mFontSize;
        private readonly int mLineHeight;
        private readonly List<string> mLines = new List<string>();

        /// <summary>
        /// The report calls it with (path, 63, 8, 11): 63 lines a page, 8 point text, lines 11
        /// points apart.
        /// </summary>
        public PDFExport(string filePath, int linesPerPage, int fontSize, int lineHeight)
        {
            mFilePath = filePath;
            mLinesPerPage = linesPerPage;
            mFontSize = fontSize;
            mLineHeight = lineHeight;
        }

        public void WriteLineToPDF(string line)
        {
            mLines.Add(line ?? string.Empty);
        }

        /// <summary>
        /// Lays the lines out top down, starting a new page every linesPerPage lines, and writes
        /// the file. The standard Courier font has no degree sign, so "°" is written as the ring
        /// accent "˚" it looks like; any other character outside printable ASCII becomes "?".
        /// </summary>
        public void EndPDFFile()
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Courier);
            PdfPageBuilder page = null;

            for (int i = 0; i < mLines.Count; i++)
            {
                if (i % mLinesPerPage == 0)
                    page = builder.AddPage(PageSize.A4);

                string text = ToCourierText(mLines[i]);
                if (text.Length > 0)
                {
                    double y = page.PageSize.Height - Margin - (i % mLinesPerPage + 1) * mLineHeight;
                    page.AddText(text, mFontSize, new PdfPoint(Margin, y), font);
                }
            }

            if (page == null)
                builder.AddPage(PageSize.A4);

            File.WriteAllBytes(mFilePath, builder.Build());
        }

        private static string ToCourierText(string line)
        {
            var text = new StringBuilder(line.Length);
            foreach (char c in line)
            {
                if (c == '°')
                    text.Append('\u02DA');
                else if (c >= ' ' && c <= '~')
                    text.Append(c);
                else
                    text.Append('?');
            }
            return text.ToString();
        }
    }
}
