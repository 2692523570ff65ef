/*
 * Drives ReportHandler over recorder files built with the RecorderFiles helpers: ADX files made of
 * a header frame followed by event frames, and an AAX file made of a text preamble followed by
 * frames. The tests check the header fields, the decoded rows, the lists the handler fills for
 * report filters, recovery after corrupt framing, the decoders for single events, and unit
 * conversion. Tests that switch the Members temperature or pressure unit restore it in finally.
 * The collection attribute keeps these tests from running at the same time as others in that
 * collection.
 */
using Xunit;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.VELNOLOR.Core.Reports;
using static Core.Tests.RecorderFiles;

namespace Core.Tests;

/// <summary>
/// Report parsing through ReportHandler, as the Reports page opens .ADX and .AAX files.
/// Members unit settings are shared state, so these tests run in one collection.
/// </summary>
[Collection("Renritia.Common.Members")]
public class ReportParsingTests
{
    /// <summary>
    /// Every ADX test file starts with the AdxHeader frame, so callers pass only the event frames
    /// that follow it. The header fields asserted in the first test come from that frame. The
    /// handler is returned through out so tests can inspect the lists it fills while parsing.
    /// </summary>
    private static List<ReportDataModel> ParseAdx(out ReportHandler handler, params byte[][] frames)
    {
        handler = new ReportHandler(Write(".ADX", new[] { AdxHeader() }.Concat(frames).ToArray()), true);
        return handler.GetADXFileParsedData();
    }

    private static readonly byte[] MainPowerOn = Frame(17, T0, 0);
    /// <summary>
    /// Event 72 whose first payload byte is 0x0B; the first test expects it to decode as alarm 11.
    /// </summary>
    private static readonly byte[] Alarm11 = Frame(72, T0 + 120, 0, 0x0B, 0x00, 0x01, 0x02);

    [Fact]
    public void AdxFileGivesHeaderRowsAndFilterSources()
    {
        // The asserted rows fit a payload of an id byte followed by a little-endian 16-bit value.
        // Id 0 with 0x0240 (576) shows 18.0, and id 10 with 0x0180 (384) shows 12.0, each being
        // 1/32 of the raw value.
        var sensors = Frame(254, T0 + 60, 0, 0x00, 0x40, 0x02, 0x0A, 0x80, 0x01);
        var rows = ParseAdx(out var handler, MainPowerOn, sensors, Alarm11);

        var info = handler.CurrentADXFileInfo;
        Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), info.ExtractionDate);
        Assert.Equal("WELVEVIA 01.07.00", info.ExtractionMethod);
        Assert.Equal("02.10.03", info.SoftwareRevision);
        Assert.Equal("MSN001", info.MicroSerialNumber);
        Assert.Equal("TRK-0001", info.TrailerID);
        Assert.Equal("USN12345678", info.UnitSerialNumber);
        Assert.Equal("A-STA", info.ModelNumber);

        Assert.Equal("Main Power On", rows[0].DataContent);
        Assert.Equal(Time(T0), rows[0].ActualDateTime);
        var cabin = rows.Single(r => r.DataContent == "Cabin Air Temperature");
        Assert.Equal((0, "18.0", " °C"), (cabin.ID, cabin.ValueContent, cabin.UnitContent));
        var battery = rows.Single(r => r.DataContent == "Battery Voltage");
        Assert.Equal((10, "12.0", " V"), (battery.ID, battery.ValueContent, battery.UnitContent));
        var alarm = rows.Single(r => r.DataContent == "Alarm Active");
        Assert.Equal(("AL11-LOW ENGINE OIL PRESSURE", (short)11), (alarm.ValueContent, alarm.AlarmNumber));

        // Only frames 17 and 72 appear as event ids; the header frame and the 254 frame do not,
        // and the 254 frame's ids go to EnabledSensorIds instead.
        Assert.Equal(new byte[] { 17, 72 }, handler.EnabledEventIds.OrderBy(x => x));
        Assert.Equal(new byte[] { 0, 10 }, handler.EnabledSensorIds.OrderBy(x => x));
        Assert.Contains((short)11, handler.AlarmsApplicableForTheReport);
        // Exactly three times come back, in frame order, so the header frame adds none.
        Assert.Equal(new[] { Time(T0), Time(T0 + 60), Time(T0 + 120) }, handler.AllDateTimesList);
        // Same rather than Equal: a second call hands back the very list instance returned by the
        // first call.
        Assert.Same(rows, handler.GetADXFileParsedData());
    }

    [Fact]
    public void AaxFileGivesIoDumpAndAlarmRows()
    {
        // 0x1B equals 27, which is the number of shorts added next and the number of AI rows
        // expected.
        var dump = new List<byte> { 0x01, 0x00, 0x1B, 0x07, 0xFF, 0xFF, 0xFF };
        for (int i = 0; i < 27; i++)
        {
            dump.AddRange(BitConverter.GetBytes((short)(i == 0 ? 0x0240 : 0)));   // CAT = 18.0
        }
        // The second byte of each later section equals the row count asserted for it: 0x03 gives 3
        // AO rows, 0x12 gives 18 DI rows and 0x15 gives 21 DO rows.
        dump.AddRange(new byte[] { 0x01, 0x03, 0x07, 0x64, 0x00, 0x32, 0x00, 0x00, 0x00 });
        dump.AddRange(new byte[] { 0x02, 0x12, 0x03, 0xFF, 0xFF, 0x00, 0x00, 0x05 });
        dump.AddRange(new byte[] { 0x03, 0x15, 0x1F, 0xFF, 0xFF, 0x00, 0x00, 0x01 });
        var preamble = System.Text.Encoding.ASCII.GetBytes("Filename:x.ADX\n\u001EExtraction Method:WELVEVIA 1.0\n\u0016RECORDED ALARM BUFFER\n");
        // The preamble comes before the frames: an event 66 frame carrying the dump, and an event
        // 72 frame whose first payload byte 0x0C is expected to give alarm 12.
        string path = Write(".AAX", preamble, Frame(66, T0, 0, dump.ToArray()), Frame(72, T0, 0, 0x0C, 0x00, 0x01, 0x03));

        // Unlike ParseAdx, this passes false and reads the rows through GetAAXFileParsedData.
        var rows = new ReportHandler(path, false).GetAAXFileParsedData();

        // Event 66 rows tagged None are left out, so only rows carrying an I/O type are counted.
        var io = rows.Where(r => r.ID == 66 && r.IODump != IODumpType.None).ToList();
        Assert.Equal(new[] { 27, 3, 18, 21 }, new[] { IODumpType.AI, IODumpType.AO, IODumpType.DI, IODumpType.DO }.Select(t => io.Count(r => r.IODump == t)));
        Assert.Equal("18.0", io.First(r => r.IODump == IODumpType.AI).ValueContent);
        Assert.Equal("AL12-HIGH COOLANT TEMPERATURE", rows.Single(r => r.ID == 72 && r.AlarmNumber == 12).ValueContent);
    }

    /// <summary>
    /// Each case surrounds good frames for events 17 and 72 with bytes the parser must reject. In
    /// the second case, byte 10 of the event 29 frame is overwritten so its checksum fails. In the
    /// third case, the length bytes 0x00, 0x10, read little-endian like the 0x01, 0x00 of the first
    /// case, give 4096.
    /// </summary>
    public static IEnumerable<object[]> Framing => new[]
    {
        // a stray "##" whose length (1) cannot hold checksum and tailer
        new object[] { new[] { new byte[] { 0x23, 0x23, 0x11, 0, 0, 0, 0, 0, 0x01, 0x00 }, MainPowerOn, Alarm11 } },
        // a frame with a bad checksum between two good ones
        new object[] { new[] { MainPowerOn, Frame(29, T0, 0).Select((b, i) => i == 10 ? (byte)0x55 : b).ToArray(), Alarm11 } },
        // a stray "##" whose length runs past the end of the file
        new object[] { new[] { new byte[] { 0x23, 0x23, 0x11, 0, 0, 0, 0, 0, 0x00, 0x10 }, MainPowerOn, Alarm11 } },
    };

    [Theory]
    [MemberData(nameof(Framing))]
    public void ParserResyncsPastBadCandidates(byte[][] frames)
    {
        // Only the event ids matter here: both good frames must survive, and nothing from the
        // rejected bytes may add an id.
        ParseAdx(out var handler, frames);
        Assert.Equal(new byte[] { 17, 72 }, handler.EnabledEventIds.OrderBy(x => x));
    }

    [Fact]
    public void EventDecodersGiveTheirRows()
    {
        var functionsChanged = Frame(3, T0, 0, 0x10, 0x00, 0x00, 0x04, 0x01);
        var softwareApplied = Frame(5, T0, 0x0E, 0x01, 0x30, 0x00);
        var controlMode = Frame(16, T0, 0, 0x01, 0x01);
        var controllerInfo = ControllerInformation(T0);
        // No sensors (count 255): the system mode follows the count byte.
        var noSensors = ControllerInformation(T0 + 60, new byte[] { 0x02, 0x02, 0xFF, 0x02, 0x00 });
        var moduleSerial = Frame(80, T0, 0, new byte[] { 0x01, 0x20 }.Concat(System.Text.Encoding.ASCII.GetBytes("CCU000000001")).ToArray());
        var bothModules = Frame(33, T0, 0, 0x09);
        var rows = ParseAdx(out _, functionsChanged, softwareApplied, controlMode, controllerInfo, noSensors, moduleSerial, bothModules);

        // First returns the earliest row for a label. System Mode appears for both the T0 and
        // T0+60 controller frames, so this picks the T0 one.
        string Value(string label) => rows.First(r => r.DataContent == label).ValueContent;
        Assert.Equal("Metric", Value("Pressure Units"));
        var applied = rows.Single(r => r.ID == 5);
        Assert.Equal(("Software Applied by Monitor (PC APP)", "1.5", null), (applied.DataContent, applied.ValueContent, applied.UnitContent));
        Assert.Equal("SV4 Loaded", Value("Control Mode Special Information"));
        Assert.Equal(("TRK-0001", "USN12345678", "A-STA"), (Value("Tractor Id"), Value("Unit Serial Number"), Value("Unit Model Number")));
        Assert.Equal("Snapshot Logging", Value("Return Air Temperature"));
        // Sensor 2 is skipped but keeps its bit pair, so sensor 3 reads bits 6-7 of 0x95.
        Assert.Equal("Snapshot Logging", Value("Ambient Air Temperature"));
        Assert.Equal("Engine Continuous Run", Value("System Mode"));
        // The frame at T0+60 with sensor count 255 is picked out by its time, to check the mode
        // read right after the count byte.
        Assert.Equal("Engine Start - Stop On", rows.Single(r => r.ID == 76 && r.DataContent == "System Mode" && r.ActualDateTime == Time(T0 + 60)).ValueContent);
        Assert.All(rows.Where(r => r.ID == 33), r => Assert.Equal(DataTypeEnum.EventsData, r.RecordCategory));
        // The single event 33 frame yields two rows.
        Assert.Equal(2, rows.Count(r => r.ID == 33));
        Assert.Equal("CCU000000001", Value("CCU Main Serial Number"));

        // Event 76 (as 1 to 4): its heading row, then its items; other events keep their category.
        var controllerRows = rows.Where(r => r.ID == 76 && r.ActualDateTime == Time(T0)).ToList();
        Assert.Equal(("Controller Information General", DataTypeEnum.Event), (controllerRows[0].DataContent, controllerRows[0].RecordCategory));
        Assert.All(controllerRows.Skip(1), r => Assert.Equal(DataTypeEnum.USBInfo, r.RecordCategory));
        Assert.Equal("18.0", Value("Set Point"));
        Assert.Equal(DataTypeEnum.Event, applied.RecordCategory);
    }

    [Fact]
    public void FahrenheitAndPsiConvertEachValueOnce()
    {
        // The Members units are process-wide, so both are saved here and restored in finally even
        // when an assertion throws.
        var saved = (Members.TemperatureUnit, Members.PressureUnit);
        Members.TemperatureUnit = Enumerations.Temperature.Fahrenheit;
        Members.PressureUnit = Enumerations.Pressure.Psi;
        try
        {
            // On the 1/32 scale seen above, id 0 with 0x0240 is 18.0 and id 8 with 0x0040 is 2.0.
            var sensors = Frame(254, T0, 0, 0x00, 0x40, 0x02, 0x08, 0x40, 0x00);
            var dpf = Frame(110, T0, 0, 0x80, 0x3E, 0x40, 0x06);
            var rows = ParseAdx(out _, sensors, dpf);

            (string, string) Shown(string label) => rows.Where(r => r.DataContent == label).Select(r => (r.ValueContent, r.UnitContent)).Single();
            // 18.0 × 1.8 + 32 = 64.4; converting twice would give 147.9. Likewise 2.0 × 14.5 gives
            // 29.0 psig only if that conversion is applied once.
            Assert.Equal(("64.4", " °F"), Shown("Cabin Air Temperature"));
            Assert.Equal(("29.0", " psig"), Shown("Compressor Suction Pressure"));
            Assert.Equal(("14.5", " psig"), Shown("Exhaust Pressure"));
            Assert.Equal(("212.0", " °F"), Shown("Exhaust Temp"));
        }
        finally
        {
            (Members.TemperatureUnit, Members.PressureUnit) = saved;
        }
    }

    [Fact]
    public void TemperatureConvertsBothWaysAndToTheSelectedUnit()
    {
        var saved = Members.TemperatureUnit;
        try
        {
            // ConvertTemperatureTo takes its input in the unit opposite the target: (68 − 32) /
            // 1.8 = 20, compared to 6 decimal places.
            Assert.Equal(20, UnitsValueConverter.ConvertTemperatureTo(68, Enumerations.Temperature.Celsius), 6);
            Assert.Equal(68, UnitsValueConverter.ConvertTemperatureTo(20, Enumerations.Temperature.Fahrenheit), 6);
            // ConvertTemperature follows the selected Members unit. With Celsius, 20 passes
            // through unchanged; with Fahrenheit, it becomes 20 × 1.8 + 32 = 68.
            Members.TemperatureUnit = Enumerations.Temperature.Celsius;
            Assert.Equal(20, UnitsValueConverter.ConvertTemperature(20), 6);
            Members.TemperatureUnit = Enumerations.Temperature.Fahrenheit;
            Assert.Equal(68, UnitsValueConverter.ConvertTemperature(20), 6);
        }
        finally
        {
            Members.TemperatureUnit = saved;
        }
    }
}
