/*
 * Drives download, alarm, clock, power and software-upgrade jobs end to end through CANDriver
 * against a fresh simulated controller, then checks what the driver reports and the files it
 * writes. SimulatedUnit.Start resets the shared Members settings and the cache before each test,
 * and the field initializers below call it before the driver is fetched. Download turns the
 * completion callback into a blocking queue so a test can wait for a chosen message. The cancel
 * and silent-unit tests follow CANExtract's paths: a no-data timeout after 5 seconds without a
 * segment, and a local cancel checked before and inside the receive loops.
 */
using System.Collections.Concurrent;
using CanDevice;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Renritia.CANManager;
using Renritia.Common;
using Renritia.VELNOLOR.Core.Reports;
using Xunit;

namespace Core.Tests;

/// <summary>
/// Starts each CAN test on a fresh simulated unit behind the Kvaser adapter stand-in, with the
/// program folder in a new temp folder and the serial-number cache empty.
/// </summary>
internal static class SimulatedUnit
{
    public const string Channel = "KVASER";

    public static SimulatedController Start()
    {
        // Each start gets its own temp folder, so download files from earlier tests never show up
        // in a later folder check.
        Members.AppDataFolder = Directory.CreateTempSubdirectory("velnolor-can-").FullName;
        Members.CANChannel = Channel;
        Utilities.gliCANDelay = 50;
        CacheFactory.GetCacheManager().Flush();
        // Stores the controller in the static Instance as well as returning it, so the test field
        // and whatever reads Instance refer to the same unit.
        return SimulatedController.Instance = new SimulatedController
        {
            ModelMappingId = 1,
            UnitSerialNumber = "USN12345678",
            TractorSerialNumber = "TRK0000001",
            VelnolorModuleSerialNumber = "VEL000000001",
            CcuModuleSerialNumber = "CCU000000001",
        };
    }
}

/// <summary>
/// The CAN jobs through CANDriver and VELNOLORControllerWrapper as the pages call them, on the
/// simulated controller. Members and the CAN singletons are shared state, hence the collection.
/// </summary>
[Collection("Renritia.Common.Members")]
public class CanStackTests
{
    /// <summary>
    /// Field initializers run in textual order for each test instance, so the unit and
    /// Members.CANChannel are set before the driver and wrapper look up the selected device.
    /// </summary>
    private readonly SimulatedController unit = SimulatedUnit.Start();
    private readonly CANDriver driver = CANDriver.GetInstance(Utility.GetSelectedDevice(Members.CANChannel));
    private VELNOLORControllerWrapper Wrapper => VELNOLORControllerWrapper.Instance(Utility.GetSelectedDevice(Members.CANChannel));
    private static readonly DateTime T0 = new DateTime(2024, 3, 5, 14, 0, 0);

    /// <summary>Runs a download and collects every completion message until the last one.</summary>
    private List<(bool Ok, string Message, string Path)> Download(Func<string, bool> isLast, Action<string> onMessage = null)
    {
        // The blocking queue lets the test thread wait for messages the callback adds; onMessage
        // runs before Add, so it can react, for example by cancelling, before the test sees that
        // message.
        var messages = new BlockingCollection<(bool, string, string)>();
        driver.NotifyUpgradeComplete = (ok, inProgress, message, path) =>
        {
            onMessage?.Invoke(message);
            messages.Add((ok, message, path));
        };
        driver.Download(CANEnums.DATA_EXTRACTION_REQUEST.EXTRACT_ALL_DATA, out _);
        var received = new List<(bool, string, string)>();
        // Each TryTake waits up to 20 seconds; a longer gap ends the loop and returns whatever was
        // collected, so a stalled run fails on the asserts instead of hanging.
        while (messages.TryTake(out var message, TimeSpan.FromSeconds(20)))
        {
            received.Add(message);
            if (isLast(message.Item2))
                break;
        }
        return received;
    }

    /// <summary>
    /// xUnit creates a new instance for each test, so this count starts at 0 every time.
    /// </summary>
    private int extractionsCompleted;

    [Fact]
    public void DownloadAllDataGivesAdxAndAaxRecordsAsTheRecordersHeldThem()
    {
        unit.RecordData(17, T0);
        unit.RecordData(72, T0.AddMinutes(2), 0x0B, 0x00, 0x01, 0x02);
        unit.RecordAlarm(72, T0.AddMinutes(3), 0x0C, 0x00, 0x01, 0x03);
        var sizes = new ConcurrentQueue<int>();
        driver.NotifySize = sizes.Enqueue;

        // The && stops ++ from running on other messages, so only the second "Extraction
        // Completed" (data recorder, then alarm recorder) ends the wait: first match gives 1 and
        // returns false, second gives 2 and returns true.
        var done = Download(m => m == "Extraction Completed" && ++extractionsCompleted == 2);
        driver.NotifySize = null;

        // The progress bar's maximum: the recorders' sizes (12 + 16 bytes of data, 16 of alarms).
        Assert.Equal(new[] { 28, 16 }, sizes);

        // Takes the data recorder's completion, the one that reports the full .ADX path.
        string adx = done.First(m => m.Message == "Extraction Completed").Path;
        Assert.Equal(Path.Combine(Members.AppDataFolder, "Download"), Path.GetDirectoryName(adx));
        Assert.Equal(CANDriver.DownloadedFolderPath, Path.GetDirectoryName(adx));
        var report = new ReportHandler(adx, true);
        var rows = report.GetADXFileParsedData();
        // Distinct collapses rows that share an id and time, so the check is on the two records
        // rather than on the row count.
        Assert.Equal(new[] { (17, T0), (72, T0.AddMinutes(2)) }, rows.Select(r => (r.ID, r.ActualDateTime)).Distinct());
        Assert.Equal(("Alarm Active", (short)11), (rows[1].DataContent, rows[1].AlarmNumber));
        var info = report.CurrentADXFileInfo;
        Assert.Equal(("A-STA", "USN12345678", "TRK0000001", "CCU000000001", "10.00.00"),
            (info.ModelNumber, info.UnitSerialNumber, info.TrailerID, info.MicroSerialNumber, info.SoftwareRevision));

        // The alarm file shares the data file's stamp and differs only in extension, so
        // ChangeExtension finds it.
        var alarms = new ReportHandler(Path.ChangeExtension(adx, ".AAX"), false).GetAAXFileParsedData();
        Assert.Equal((72, T0.AddMinutes(3)), alarms.Select(r => (r.ID, r.ActualDateTime)).Distinct().Single());
        Assert.Equal((short)12, alarms.Single(r => r.AlarmNumber != 0).AlarmNumber);
    }

    [Fact]
    public void AlarmsReadWithTimesAndResetClearsThem()
    {
        unit.Clock = T0.AddHours(1);
        unit.Alarms.Add(new SimulatedController.Alarm { Number = 11, ActiveTime = T0 });
        unit.Alarms.Add(new SimulatedController.Alarm { Number = 12, ActiveTime = T0.AddMinutes(5), InactiveTime = T0.AddMinutes(9) });

        driver.ReadMonitorAlarms(out var active, out var inactive, true);
        Assert.Equal((short)11, Assert.Single(active).AlarmNumber);
        Assert.Equal(("Active", T0), (active[0].CurrentAlarmStatus, active[0].ActiveTime));
        Assert.Equal((12, T0.AddMinutes(5), T0.AddMinutes(9)), (Assert.Single(inactive).AlarmNumber, inactive[0].ActiveTime, inactive[0].InactiveTime));

        // After resetting ACTIVE, alarm 11 is expected among the inactive alarms with 12, not
        // gone.
        Assert.True(driver.ResetMonitorAlarms(CANEnums.RENRITIA_ALARM_TYPE.ACTIVE));
        driver.ReadMonitorAlarms(out active, out inactive);
        Assert.Empty(active);
        Assert.Equal(new short[] { 11, 12 }, inactive.Select(a => a.AlarmNumber).OrderBy(n => n));

        Assert.True(driver.ResetMonitorAlarms(CANEnums.RENRITIA_ALARM_TYPE.ALL));
        driver.ReadMonitorAlarms(out active, out inactive);
        Assert.Empty(active.Concat(inactive));
    }

    [Fact]
    public void ClockWrittenReadsBackFromTheController()
    {
        var time = new DateTime(2025, 1, 2, 3, 4, 5);

        Assert.True(driver.WriteRealTimeClock(time));

        Wrapper.ReadModulesSoftwareVersion(out _, out _, out _, out DateTime controllerTime, out _);
        // The range allows 3 seconds for the controller clock to tick between the write and the
        // read back.
        Assert.InRange(controllerTime, time, time.AddSeconds(3));
    }

    [Fact]
    public void PowerStatusFollowsTheRunStopSwitch()
    {
        unit.RunStopSwitchOn = true;
        // Both must hold: a reply arrived and it reported power on.
        Assert.True(driver.IsUnitPowerOn(out bool received) && received);

        unit.RunStopSwitchOn = false;
        // Switch off still gets a reply; only an offline unit leaves received false, as the silent
        // test checks.
        Assert.False(driver.IsUnitPowerOn(out received));
        Assert.True(received);
    }

    /// <summary>One .bex record: 3A, length, offset (BE16), type, data, checksum.</summary>
    private static byte[] BexRecord(byte type, params byte[] data)
    {
        // The offset is always zero. The checksum is the two's complement of the sum of length,
        // offset, type and data, taken before the 0x3A start byte is inserted, so the start byte
        // is excluded. Example: BexRecord(1) sums to 1, checksum 0xFF, giving 3A 00 00 00 01 FF.
        var record = new List<byte> { (byte)data.Length, 0x00, 0x00, type };
        record.AddRange(data);
        record.Add((byte)(-record.Sum(b => b) & 0xFF));
        record.Insert(0, 0x3A);
        return record.ToArray();
    }

    private static string WriteSoftwarePackage(string name)
    {
        string package = Path.Combine(Members.AppDataFolder, "Program", name);
        foreach (var (folder, prefix) in new[] { ("CCU_MAIN", "CM"), ("CCU_IO", "CI"), ("VELNOLOR_IO", "AI") })
        {
            string app = Directory.CreateDirectory(Path.Combine(package, folder, "APP")).FullName;
            // The file name swaps the package's first two characters for the module prefix, e.g.
            // "SW110000" in CCU_IO gives "CI110000.bex".
            File.WriteAllBytes(Path.Combine(app, prefix + name.Substring(2) + ".bex"),
                BexRecord(0, 11, 0, 0, 0, 1, 2, 3, 4).Concat(BexRecord(1)).ToArray());
        }
        return package;
    }

    [Fact]
    public void SoftwareUpgradeFromBexFolderInstallsTheNewVersion()
    {
        string package = WriteSoftwarePackage("SW110000");
        var messages = new BlockingCollection<string>();
        driver.NotifyUpgradeComplete = (ok, show, message, path) => messages.Add(message);

        Assert.True(driver.CheckBEXStructure(package, out var version, out var velnolorIO, out var ccuIO));
        Assert.Equal(("11.00.00", "11.00.00", "11.00.00"), (version.ToString(), velnolorIO.ToString(), ccuIO.ToString()));
        driver.SetSoftwaretoInstall(version.ToString());
        driver.UpgradeSoftware(package, false);

        string result = null;
        // Drains messages, waiting up to 60 seconds for each, until one starts with "Software
        // Install"; result keeps the last message taken, so a timeout leaves an earlier message
        // for the assert to reject.
        while (messages.TryTake(out var message, TimeSpan.FromSeconds(60)) && !(result = message).StartsWith("Software Install")) { }
        Assert.StartsWith("Software Install Completed.", result);
        Assert.Equal("11.00.00", driver.GetInstalledSoftwareVersion().ToString());
        Wrapper.ReadModulesSoftwareVersion(out string main, out string ccuIOInstalled, out string velnolorIOInstalled, out _, out _);
        Assert.Equal(("11.00.00", "11.00.00", "11.00.00"), (main, ccuIOInstalled, velnolorIOInstalled));
    }

    [Fact]
    public void SilentControllerGivesNoReplyResultsAndDownloadTimesOut()
    {
        unit.Online = false;

        Assert.False(driver.ResetMonitorAlarms(CANEnums.RENRITIA_ALARM_TYPE.ALL));
        Assert.False(driver.WriteRealTimeClock(DateTime.Now));
        Assert.False(driver.IsUnitPowerOn(out bool received) || received);
        // "Extraction Completed" also ends the wait, so a run that unexpectedly finishes fails
        // fast on the assert instead of waiting out the timeout.
        var done = Download(m => m == "MSG_EXTRACTION_NO_DATA" || m == "Extraction Completed");
        Assert.Equal((false, "MSG_EXTRACTION_NO_DATA"), (done.Last().Ok, done.Last().Message));
    }

    [Fact]
    public void ControllerSilentAfterTheDataRecorderEndsTheAlarmDownloadWithNoData()
    {
        // Taking the unit offline once the data recorder completes leaves the alarm recorder with
        // no segments, so its 5-second deadline passes and it reports the no-data message.
        var done = Download(m => m == "MSG_EXTRACTION_NO_DATA", m =>
        {
            if (m == "Extraction Completed")
                unit.Online = false;
        });
        Assert.Equal((false, "MSG_EXTRACTION_NO_DATA"), (done.Last().Ok, done.Last().Message));
    }

    [Fact]
    public void DownloadCancelledAtStartReportsCancelledAndWritesNoFile()
    {
        unit.RecordData(17, T0);

        // The cancel happens inside the "Extraction Started." callback, which CANExtract raises
        // before the identity reads; each read checks the cancel flag, and the cancelled branch
        // returns before the data file is opened.
        var done = Download(m => m != "Extraction Started.", m =>
        {
            if (m == "Extraction Started.")
                driver.CancelDownload();
        });

        Assert.Equal((false, "Extraction cancelled"), (done.Last().Ok, done.Last().Message));
        Thread.Sleep(200);
        Assert.Empty(Directory.GetFiles(CANDriver.DownloadedFolderPath));
    }

    [Fact]
    public void DownloadCancelledMidTransferTellsTheUnitAndReportsCancelled()
    {
        for (int i = 0; i < 100; i++)
            unit.RecordData(17, T0.AddMinutes(i));
        // Progress is reported every 50 segments, so the first report cancels mid-transfer; the
        // receive loop then ends with its continue flag still set, which sends the unit a cancel
        // request and reports "Extraction cancelled".
        driver.NotifyUpgradeProgress = (bytes, text) => driver.CancelDownload();
        try
        {
            var done = Download(m => m != "Extraction Started.");

            Assert.Equal((false, "Extraction cancelled"), (done.Last().Ok, done.Last().Message));
        }
        finally
        {
            // The driver is fetched through GetInstance and the CAN singletons are shared, so the
            // cancelling handler is cleared even when an assert fails.
            driver.NotifyUpgradeProgress = null;
        }
    }

    [Fact]
    public void BexFolderWithWrongStructureIsRefused()
    {
        // A folder not named like a version package, and one whose only module folder is empty,
        // are both refused; the version outputs stay null on refusal.
        string noPackage = Directory.CreateDirectory(Path.Combine(Members.AppDataFolder, "Program", "FIRMWARE")).FullName;
        string emptyPackage = Directory.CreateDirectory(Path.Combine(Members.AppDataFolder, "Program", "SW110000")).FullName;
        Directory.CreateDirectory(Path.Combine(emptyPackage, "CCU_MAIN"));

        Assert.False(driver.CheckBEXStructure(noPackage, out var version, out _, out _));
        Assert.Null(version);
        Assert.False(driver.CheckBEXStructure(emptyPackage, out _, out var velnolorIO, out var ccuIO));
        Assert.Null(velnolorIO ?? ccuIO);
    }
}
