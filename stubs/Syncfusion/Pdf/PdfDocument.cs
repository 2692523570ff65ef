// Stand-in for Syncfusion.Pdf (PdfDocument, PdfPage, PdfPageOrientation) and Syncfusion.Pdf.Graphics
// (PdfGraphics, PdfBitmap): a document of pages whose drawings (images, and the text and lines of a
// grid export) are written to a PDF file with PdfPig and its standard Helvetica font.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Syncfusion.Pdf.Graphics;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Writer;

namespace Syncfusion.Pdf
{
    public enum PdfPageOrientation
    {
        Portrait,
        Landscape
    }

    public class PdfPageSettings
    {
        /// <summary>Orientation of the A4 pages added after it is set.</summary>
        public PdfPageOrientation Orientation { get; set; }
    }

    public class PdfDocument
    {
        public PdfDocument()
        {
            Pages = new PdfPageCollection(this);
        }

        public PdfPageSettings PageSettings { get; } = new PdfPageSettings();

        public PdfPageCollection Pages { get; }

        public void Save(string fileName)
        {
            using (var builder = new PdfDocumentBuilder())
            {
                PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(UglyToad.PdfPig.Fonts.Standard14Fonts.Standard14Font.Helvetica);
                foreach (PdfPage page in Pages.List)
                {
                    PdfPageBuilder pageBuilder = builder.AddPage(PageSize.A4, page.Orientation == PdfPageOrientation.Portrait);
                    page.Graphics.Write(pageBuilder, font);
                }
                File.WriteAllBytes(fileName, builder.Build());
            }
        }

        /// <summary>Drops the pages when completely is set.</summary>
        public void Close(bool completely)
        {
            if (completely)
            {
                Pages.List.Clear();
            }
        }
    }

    public class PdfPageCollection
    {
        private readonly PdfDocument _document;
        internal readonly List<PdfPage> List = new List<PdfPage>();

        internal PdfPageCollection(PdfDocument document)
        {
            _document = document;
        }

        public PdfPage Add()
        {
            var page = new PdfPage(_document.PageSettings.Orientation);
            List.Add(page);
            return page;
        }
    }

    public class PdfPage
    {
        internal const float Margin = 40;
        private const float A4Short = 595, A4Long = 842;

        internal PdfPage(PdfPageOrientation orientation)
        {
            Orientation = orientation;
            Graphics = new PdfGraphics(GetClientSize().Height);
        }

        internal PdfPageOrientation Orientation { get; }

        /// <summary>Draws inside the margins, from the top-left corner, in points.</summary>
        public PdfGraphics Graphics { get; }

        /// <summary>The page size less its margins, in points.</summary>
        public SizeF GetClientSize()
            => Orientation == PdfPageOrientation.Landscape
                ? new SizeF(A4Long - 2 * Margin, A4Short - 2 * Margin)
                : new SizeF(A4Short - 2 * Margin, A4Long - 2 * Margin);
    }
}

namespace Syncfusion.Pdf.Graphics
{
    public class PdfGraphics
    {
        private readonly float _clientHeight;
        private readonly List<Action<PdfPageBuilder, PdfDocumentBuilder.AddedFont>> _drawings = new List<Action<PdfPageBuilder, PdfDocumentBuilder.AddedFont>>();

        internal PdfGraphics(float clientHeight)
        {
            _clientHeight = clientHeight;
        }

        /// <summary>Page x of a client x.</summary>
        private static double X(float x) => PdfPage.Margin + x;

        /// <summary>Page y (from the bottom) of a client y (from the top).</summary>
        private double Y(float y) => PdfPage.Margin + _clientHeight - y;

        public void DrawImage(PdfBitmap image, float x, float y, float width, float height)
            => _drawings.Add((page, font) => page.AddPng(image.Png, new PdfRectangle(X(x), Y(y + height), X(x + width), Y(y))));

        /// <summary>Writes text whose top-left corner is at x, y.</summary>
        internal void DrawString(string text, float fontSize, float x, float y)
        {
            string printable = Printable(text);
            if (printable.Length > 0)
            {
                _drawings.Add((page, font) => page.AddText(printable, fontSize, new PdfPoint(X(x), Y(y + fontSize * 0.8f)), font));
            }
        }

        internal void DrawRectangle(float x, float y, float width, float height)
            => _drawings.Add((page, font) => page.DrawRectangle(new PdfPoint(X(x), Y(y + height)), width, height, 0.5));

        internal void Write(PdfPageBuilder page, PdfDocumentBuilder.AddedFont font)
        {
            foreach (var drawing in _drawings)
            {
                drawing(page, font);
            }
        }

        /// <summary>The text without what the standard font cannot show: accents are dropped, other such characters become '?'.</summary>
        private static string Printable(string text)
        {
            var result = new StringBuilder();
            foreach (char c in (text ?? "").Replace("°", "deg").Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    result.Append(c >= ' ' && c < '\u007f' ? c : '?');
                }
            }
            return result.ToString();
        }
    }

    public class PdfBitmap
    {
        /// <summary>Reads an image (BMP, PNG, JPEG, ...) from the start of the stream.</summary>
        public PdfBitmap(Stream stream)
        {
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }
            BitmapFrame frame = BitmapDecoder.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad).Frames[0];
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(new FormatConvertedBitmap(frame, PixelFormats.Rgb24, null, 0)));
            using (var png = new MemoryStream())
            {
                encoder.Save(png);
                Png = png.ToArray();
            }
        }

        internal byte[] Png { get; }
    }
}
