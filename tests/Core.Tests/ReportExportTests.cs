/*
 * Parses an ADX file built with RecorderFiles through ReportHandler, then collects each day's
 * selected events and sensors the way the text report does. Those lines are exported to PDF and
 * Excel and read back with PdfPig and ClosedXML for comparison. The constructor points
 * Members.AppDataFolder at a fresh temporary folder and clears the cached filter instances, so
 * every test builds its filters anew; Dispose undoes both. Sharing the xUnit collection with other
 * tests that change Members keeps them from running in parallel.
 */
using System.Reflection;
using ClosedXML.Excel;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.VELNOLOR.Core.Reports;
using UglyToad.PdfPig;
using VELNOLOR.Export;
using VELNOLOR.Models.Filters;
using Xunit;

namespace Core.Tests;

/// <summary>
/// The Reports page's text export (PDF and Excel) and its event and sensor filters, run on a
/// parsed ADX file the way TextReportViewModel joins them.
/// </summary>
[Collection("Renritia.Common.Members")]
public class ReportExportTests : IDisposable
{
    private readonly string mFolder = Path.Combine(Path.GetTempPath(), "velnolor-reports-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Field initializers run before the constructor body, so this holds the value from before the
    /// constructor redirected it, and Dispose puts that value back.
    /// </summary>
    private readonly string mSavedFolder = Members.AppDataFolder;

    public ReportExportTests()
    {
        Directory.CreateDirectory(mFolder);
        // The folder is switched before the reset, so filters rebuilt during the test see the
        // temporary folder.
        Members.AppDataFolder = mFolder;
        ReloadFilters();
    }

    public void Dispose()
    {
        Members.AppDataFolder = mSavedFolder;
        // Clearing the instances again after the restore keeps later tests from reusing filters
        // built under this test's folder.
        ReloadFilters();
        Directory.Delete(mFolder, true);
    }

    /// <summary>
    /// The filters are built once per program run; a new run reads the saved selection again.
    /// </summary>
    private static void ReloadFilters()
    {
        // The private static mInstance field is nulled by reflection, so the next INSTANCE access
        // builds a new filter. If the field were renamed, GetField would return null and the
        // SetValue call would throw.
        foreach (var type in new[] { typeof(SensorsFilter), typeof(EventsFilter) })
            type.GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// Two days: main power on, controller information (set point 18.0 °C), an alarm and sensor
    /// readings (cabin 18.0 °C, battery 12.0 V).
    /// </summary>
    private static string WriteAdx()
    {
        // The last sensor frame is 86400 s (one day) after T0, which gives the file two distinct
        // days. The other frames all fall on T0's day, and the first sensor frame comes 60 s after
        // T0.
        uint t0 = RecorderFiles.T0;
        return RecorderFiles.Write(".ADX", RecorderFiles.AdxHeader(),
            RecorderFiles.Frame(17, t0, 0x01),
            RecorderFiles.ControllerInformation(t0),
            RecorderFiles.Frame(72, t0, 0x01, 0x0B, 0x00, 0x01, 0x02),
            RecorderFiles.Frame(254, t0 + 60, 0x01, 0x00, 0x40, 0x02, 0x0A, 0x80, 0x01),
            RecorderFiles.Frame(254, t0 + 86400, 0x01, 0x00, 0x60, 0x02));
    }

    /// <summary>
    /// The day's selected events and sensors in time order, as the text export collects them.
    /// </summary>
    private static List<ReportDataModel> DayRecords(ReportHandler handler, DateTime day)
    {
        // Events are matched to the filter by ID, and USBInfo records count as events here. A
        // record passes only if its filter entry is Selected and it falls on the given day.
        var events = from model in handler.ParsedADXRecords
                     join item in EventsFilter.INSTANCE.EventsList on model.ID equals item.ID
                     where item.Selected && (model.RecordCategory == DataTypeEnum.Event || model.RecordCategory == DataTypeEnum.USBInfo) && model.ActualDateTime.Date == day
                     select model;
        // Sensor records join on the filter's Number, the sensor's channel, rather than on an ID.
        var sensors = from model in handler.ParsedADXRecords
                      join item in SensorsFilter.INSTANCE.SensorsList on model.ID equals item.Number
                      where item.Selected && model.RecordCategory == DataTypeEnum.Sensor && model.ActualDateTime.Date == day
                      select model;
        // OrderBy is stable, so an event and a sensor with the same time stay in
        // events-then-sensors order.
        return events.Concat(sensors).OrderBy(x => x.ActualDateTime).ToList();
    }

    private static ReportHandler Parse(string path)
    {
        var handler = new ReportHandler(path, true);
        // ParsedADXRecords, AllDateTimesList and CurrentADXFileInfo are read only after this parse
        // call.
        handler.GetADXFileParsedData();
        return handler;
    }

    /// <summary>
    /// Only the date part is kept, deduplicated and sorted ascending, so the sample file yields two
    /// days.
    /// </summary>
    private static List<DateTime> Days(ReportHandler handler) =>
        handler.AllDateTimesList.Select(x => x.Date).Distinct().OrderBy(x => x).ToList();

    [Fact]
    public void TextReportExportedToPdfReadsBackLineForLine()
    {
        var handler = Parse(WriteAdx());
        var lines = new List<string> { "Sensors & Events from 05/03/2024 to 06/03/2024", " " };
        foreach (var day in Days(handler))
        {
            lines.Add(" ");
            lines.Add("New Day:  ".PadRight(25) + day.ToString("dd/MM/yyyy"));
            lines.Add(" ");
            // Fixed columns: time padded to 8, description to 52, then value and unit joined. The
            // reading 60 s after T0 therefore becomes "14:01   Cabin Air Temperature…18.0 °C", as
            // the next assertion checks.
            lines.AddRange(DayRecords(handler, day).Select(item =>
                item.TimeStampAsString.PadRight(8) + item.DataContent.PadRight(52) + item.ValueContent + item.UnitContent));
        }
        Assert.Contains(lines, l => l.StartsWith("14:01   Cabin Air Temperature") && l.EndsWith("18.0 °C"));
        Assert.Contains(lines, l => l.StartsWith("14:00   Main Power On"));

        string pdf = Path.Combine(mFolder, "report.pdf");
        var export = new PDFExport(pdf, 63, 8, 11);
        lines.ForEach(export.WriteLineToPDF);
        // The file is finished here, before PdfPig opens it.
        export.EndPDFFile();

        var read = new List<string>();
        using (var document = PdfDocument.Open(pdf))
        {
            foreach (var page in document.GetPages())
            {
                // Letters on one line share a baseline, so grouping by Y rounded to 0.1 rebuilds
                // the lines. Y falls down the page in PDF coordinates, hence the descending order,
                // and X sorts the letters left to right. Pages are read in order, so lines split
                // across pages keep their sequence.
                read.AddRange(page.Letters.GroupBy(l => Math.Round(l.StartBaseLine.Y, 1)).OrderByDescending(g => g.Key)
                    .Select(g => string.Concat(g.OrderBy(l => l.StartBaseLine.X).Select(l => l.Value))));
            }
        }

        // Courier's standard encoding has no degree sign; the export writes the ring accent.
        var expected = lines.Select(l => l.Replace('°', '\u02DA').TrimEnd()).Where(l => l.Length > 0);
        // Blank and space-only lines have no letters to read back, so both sides drop empty lines
        // after trimming trailing spaces.
        Assert.Equal(expected, read.Select(l => l.TrimEnd()).Where(l => l.Length > 0));
    }

    [Fact]
    public void TextReportExportedToExcelReadsBackSheetForSheet()
    {
        var handler = Parse(WriteAdx());
        var info = handler.CurrentADXFileInfo;
        // Only rows 1, 2 and 7 are filled. The null cells must come back as empty strings in the
        // check further down.
        var fileInformation = new object[8, 2];
        fileInformation[1, 0] = "Model Number"; fileInformation[1, 1] = info.ModelNumber;
        fileInformation[2, 0] = "Tractor ID"; fileInformation[2, 1] = info.TrailerID;
        fileInformation[7, 0] = "Extraction Time"; fileInformation[7, 1] = info.ExtractionDate.ToString("dd/MM/yyyy hh:mm");
        var sheets = new Dictionary<string, object[,]> { { "File Information", fileInformation } };

        var daySheets = new Dictionary<string, object[,]>();
        foreach (var day in Days(handler))
        {
            var records = DayRecords(handler, day);
            // Six columns leave room for the shifted USBInfo rows, which use columns 2 and 3.
            var rows = new object[records.Count, 6];
            // An item of events 76 and 1 to 4 has no time, its name and value one column in.
            for (int i = 0; i < records.Count; i++)
            {
                // USBInfo rows get no time and sit one column to the right; every other record
                // uses columns 1 and 2.
                int column = records[i].RecordCategory == DataTypeEnum.USBInfo ? 2 : 1;
                rows[i, 0] = column == 1 ? records[i].TimeStampAsString : null;
                rows[i, column] = records[i].DataContent;
                rows[i, column + 1] = records[i].ValueContent + records[i].UnitContent;
            }
            daySheets.Add(day.ToString("dd-MM-yyyy"), rows);
        }
        Assert.Equal("A-STA", info.ModelNumber);
        // The two parsed days produce two day sheets.
        Assert.Equal(2, daySheets.Count);

        // The save dialog offers .xls; the workbook is written whatever the extension.
        string xls = Path.Combine(mFolder, "report.xls");
        Assert.True(new ExcelExport().CreateExcel(xls, sheets, daySheets));

        using var stream = File.OpenRead(xls);
        using var workbook = new XLWorkbook(stream);
        // The information sheet comes first, then the day sheets in the order they were added.
        Assert.Equal(new[] { "File Information", "05-03-2024", "06-03-2024" }, workbook.Worksheets.Select(w => w.Name));
        foreach (var sheet in sheets.Concat(daySheets))
        {
            var worksheet = workbook.Worksheet(sheet.Key);
            for (int r = 0; r < sheet.Value.GetLength(0); r++)
                for (int c = 0; c < sheet.Value.GetLength(1); c++)
                    Assert.Equal(sheet.Value[r, c]?.ToString() ?? "", worksheet.Cell(r + 1, c + 1).GetString());
        }
        Assert.Contains(workbook.Worksheet("05-03-2024").RowsUsed(), r => r.Cell(2).GetString() == "Cabin Air Temperature" && r.Cell(3).GetString() == "18.0 °C");
        // The set point comes from event 76, a USBInfo record, so it sits one column further right
        // than the cabin reading.
        Assert.Contains(workbook.Worksheet("05-03-2024").RowsUsed(), r => r.Cell(3).GetString() == "Set Point" && r.Cell(4).GetString() == "18.0 °C");
    }

    [Fact]
    public void ExcelExportReportsFailureWhenTheFileCannotBeWritten()
    {
        string path = Path.Combine(mFolder, "missing", "report.xls");
        // The "missing" folder is never created, so the save must fail with false; the day-sheet
        // argument may be null.
        Assert.False(new ExcelExport().CreateExcel(path, new Dictionary<string, object[,]> { { "File Information", new object[1, 1] } }, null));
    }

    [Fact]
    public void FiltersKeepTheSavedSelectionAcrossAReload()
    {
        var cabin = SensorsFilter.INSTANCE.GetSensorInfo(0);
        Assert.Equal("CAT", cabin.Acronym);
        Assert.Equal("Temperature", cabin.SensorType);
        Assert.Equal("Frequency", SensorsFilter.INSTANCE.GetSensorInfo(12).SensorType);
        // Channel 2 has no sensor entry, so the lookup gives null.
        Assert.Null(SensorsFilter.INSTANCE.GetSensorInfo(2));
        Assert.Equal("Main Power On", EventsFilter.INSTANCE.GetEvent(17).Name);
        Assert.Equal("PWRON", EventsFilter.INSTANCE.GetEvent(17).Acronym);

        SensorsFilter.INSTANCE.UpdateSensor("Cabin Air Temperature", false);
        // Each change is saved before ReloadFilters drops the instances, so the rebuilt filters
        // can only know it from the saved selection.
        SensorsFilter.INSTANCE.SaveFilterSensors();
        EventsFilter.INSTANCE.SelectEvent(17, false);
        EventsFilter.INSTANCE.SaveFilterEvents();
        ReloadFilters();

        Assert.False(SensorsFilter.INSTANCE.IsSensorSelected("Cabin Air Temperature", 0));
        Assert.True(SensorsFilter.INSTANCE.IsSensorSelected("Battery Voltage", 10));
        // A config row sharing a channel number is no sensor reading and always shows.
        Assert.True(SensorsFilter.INSTANCE.IsSensorSelected("Temperature Unit", 0));
        Assert.False(EventsFilter.INSTANCE.IsEventSelected(17));
        Assert.True(EventsFilter.INSTANCE.IsEventSelected(72));

        // A cleared event or sensor drops out of the exported day.
        var records = DayRecords(Parse(WriteAdx()), RecorderFiles.Time(RecorderFiles.T0).Date);
        Assert.DoesNotContain(records, r => r.ID == 17 || (r.RecordCategory == DataTypeEnum.Sensor && r.DataContent == "Cabin Air Temperature"));
        Assert.Contains(records, r => r.DataContent == "Battery Voltage");
    }
}
