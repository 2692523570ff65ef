/*
 * Runs USBManager's stick operations in the order the USB page's view model uses them, against a
 * folder tree under the temp path. Stick content lives under CARRIER inside mDrive, and
 * Members.AppDataFolder points to a sibling folder under the same root. Each test lays out files,
 * calls CreateDeviceInfo to classify the stick, runs the archive, write, copy or move call, then
 * calls CreateDeviceInfo again to check type, version and file lists. Archiving puts old content
 * under CARRIER/ARCHIVE with its original relative path.
 */
using Xunit;
using Renritia.CANManager;
using Renritia.Common;
using Renritia.Common.Resources;
using Renritia.Common.USB;

namespace Core.Tests;

/// <summary>
/// The USB operations page's stick work through USBManager, in the order the view model calls it,
/// with a temp folder standing in for the stick's drive (detection through WMI is Windows only;
/// the page's calls after detection take the drive path).
/// </summary>
[Collection("Renritia.Common.Members")]
public class UsbOperationsTests : IDisposable
{
    /// <summary>
    /// Captured by the field initializer before the constructor changes it, so Dispose can restore
    /// it.
    /// </summary>
    private readonly string mSavedFolder = Members.AppDataFolder;
    private readonly string mRoot = Path.Combine(Path.GetTempPath(), "UsbOperationsTests_" + Guid.NewGuid().ToString("N"));
    private readonly string mDrive;
    private readonly USBManager mUsb = new USBManager();

    public UsbOperationsTests()
    {
        mDrive = Path.Combine(mRoot, "stick");
        Directory.CreateDirectory(mDrive);
        // Placing the app data under mRoot lets the one recursive delete in Dispose clean up the
        // stick folder and the app data together.
        Members.AppDataFolder = Path.Combine(mRoot, "VELNOLOR.AppData");
    }

    public void Dispose()
    {
        Members.AppDataFolder = mSavedFolder;
        if (Directory.Exists(mRoot)) Directory.Delete(mRoot, true);
    }

    /// <summary>
    /// Every stick path starts at the CARRIER folder; called with no parts it gives CARRIER itself.
    /// </summary>
    private string OnStick(params string[] parts) => Path.Combine(new[] { mDrive, "CARRIER" }.Concat(parts).ToArray());

    private static string WriteFile(string path, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        return path;
    }

    private static string[] Names(string folder, string pattern = "*") =>
        Directory.GetFileSystemEntries(folder, pattern).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal).ToArray();

    /// <summary>OnWriteToUSBOperation: old program and config data archived, then the file or folder written.</summary>
    private void WriteToUsb(USBDeviceInfo stick, Action write)
    {
        // Both archive calls run before the write, so the new content lands on a stick cleared of
        // its old PROGRAM and CONFIG folders.
        mUsb.ArchiveProgramFolder(stick, true);
        mUsb.ArchiveUSBConfigData(stick, true);
        write();
    }

    [Fact]
    public void ConfigFileFromTheSettingsFolderIsWrittenAndOldStickContentArchived()
    {
        WriteFile(OnStick("CONFIG", "Old.cfg"), "old");
        WriteFile(OnStick("PROGRAM", "SW010203", "CCU_MAIN", "APP", "CM010203.bex"), "bex");
        WriteFile(Path.Combine(Members.AppDataFolder, "Settings", "Unit7.cfg"), "new");
        var stick = mUsb.CreateDeviceInfo(mDrive);
        // A stick holding both CONFIG and PROGRAM folders is classified as Program.
        Assert.Equal(USBManager.WelveViaUSBType.Program, stick.WelveViaUSBType);

        WriteToUsb(stick, () => mUsb.WriteConfigFileToDevice(stick, Path.Combine(Members.AppDataFolder, "Settings", "Unit7.cfg")));

        var after = mUsb.CreateDeviceInfo(mDrive);
        // With PROGRAM archived and only CONFIG left, the stick now reads as Config.
        Assert.Equal(USBManager.WelveViaUSBType.Config, after.WelveViaUSBType);
        Assert.Equal(new[] { "Unit7.cfg" }, after.USBConfigFiles.Select(f => f.Name));
        Assert.Equal("new", File.ReadAllText(OnStick("CONFIG", "Unit7.cfg")));
        Assert.False(Directory.Exists(OnStick("PROGRAM")));
        Assert.Equal("old", File.ReadAllText(OnStick("ARCHIVE", "CONFIG", "Old.cfg")));
        Assert.Equal("bex", File.ReadAllText(OnStick("ARCHIVE", "PROGRAM", "SW010203", "CCU_MAIN", "APP", "CM010203.bex")));
    }

    [Fact]
    public void ProgramFolderIsWrittenAndTheStickShowsItsVersion()
    {
        WriteFile(OnStick("PROGRAM", "SW010203", "CCU_MAIN", "APP", "CM010203.bex"), "old");
        string package = Path.Combine(CANDriver.ProgramFolderPath, "Release 2.1");
        WriteFile(Path.Combine(package, "SW020100", "CCU_MAIN", "APP", "CM020100.bex"), "main");
        WriteFile(Path.Combine(package, "SW020100", "VELNOLOR_IO", "APP", "AI020100.bex"), "io");
        var stick = mUsb.CreateDeviceInfo(mDrive);
        // The version comes from the SW folder name: "SW010203" gives the digit pairs 01, 02, 03,
        // read as "01.02.03".
        Assert.Equal("01.02.03", stick.SoftwareVersion);

        WriteToUsb(stick, () => mUsb.WriteProgramFolderToDevice(stick, package));

        var after = mUsb.CreateDeviceInfo(mDrive);
        Assert.Equal(USBManager.WelveViaUSBType.Program, after.WelveViaUSBType);
        Assert.Equal("02.01.00", after.SoftwareVersion);
        // Only the package's SW folder reaches PROGRAM; the enclosing "Release 2.1" folder is not
        // copied.
        Assert.Equal(new[] { "SW020100" }, Names(OnStick("PROGRAM")));
        Assert.Equal("io", File.ReadAllText(OnStick("PROGRAM", "SW020100", "VELNOLOR_IO", "APP", "AI020100.bex")));
        Assert.Equal("old", File.ReadAllText(OnStick("ARCHIVE", "PROGRAM", "SW010203", "CCU_MAIN", "APP", "CM010203.bex")));
    }

    [Fact]
    public void ProgramArchivedTwiceKeepsBothCopies()
    {
        WriteFile(OnStick("PROGRAM", "SW010203", "a.bex"), "first");
        var stick = mUsb.CreateDeviceInfo(mDrive);
        mUsb.ArchiveProgramFolder(stick, true);
        WriteFile(OnStick("PROGRAM", "SW010203", "a.bex"), "second");
        // The second archive finds "SW010203" already in ARCHIVE and has to keep both copies.
        mUsb.ArchiveProgramFolder(stick, true);

        var archived = Names(OnStick("ARCHIVE", "PROGRAM"));
        Assert.Equal(2, archived.Length);
        Assert.Equal("SW010203", archived[0]);
        // The second copy gets the same name plus an underscore suffix, so ordinal sorting puts it
        // after the first.
        Assert.StartsWith("SW010203_", archived[1]);
        Assert.Equal("first", File.ReadAllText(OnStick("ARCHIVE", "PROGRAM", archived[0], "a.bex")));
        Assert.Equal("second", File.ReadAllText(OnStick("ARCHIVE", "PROGRAM", archived[1], "a.bex")));
    }

    [Fact]
    public void TurningAStickIntoAnExtractionStickArchivesItsContentAndMakesTheDownloadFolder()
    {
        WriteFile(OnStick("CONFIG", "Unit7.cfg"), "cfg");
        WriteFile(OnStick("PROGRAM", "SW010203", "a.bex"), "bex");
        var stick = mUsb.CreateDeviceInfo(mDrive);
        Assert.Equal(USBManager.WelveViaUSBType.Program, stick.WelveViaUSBType);

        // OnUSBTypeChange with ADXFilesExtraction
        mUsb.ArchiveProgramFolder(stick, true);
        mUsb.ArchiveUSBConfigData(stick, true);
        // The download folder is made after both archive calls, so only ARCHIVE and DOWNLOAD
        // remain under CARRIER.
        mUsb.CreateDownloadUSBFolder(stick);

        var after = mUsb.CreateDeviceInfo(mDrive);
        Assert.Equal(USBManager.WelveViaUSBType.ADXFilesExtraction, after.WelveViaUSBType);
        Assert.Equal(new[] { "ARCHIVE", "DOWNLOAD" }, Names(OnStick()));
        Assert.Empty(after.DownloadedFiles);
        Assert.True(File.Exists(OnStick("ARCHIVE", "CONFIG", "Unit7.cfg")));
        Assert.True(File.Exists(OnStick("ARCHIVE", "PROGRAM", "SW010203", "a.bex")));
    }

    [Fact]
    public void CheckedDownloadsAreCopiedToTheDownloadFolderWithoutOverwriting()
    {
        WriteFile(OnStick("DOWNLOAD", "2024_03_05_14-30-00.ADX"), "first");
        WriteFile(OnStick("DOWNLOAD", "2024_03_06_08-00-00.ADX"), "other");
        var stick = mUsb.CreateDeviceInfo(mDrive);
        // Both files in DOWNLOAD count as extractions.
        Assert.Equal(2, stick.NumberOfExtractions);
        var chosen = new List<string> { "2024_03_05_14-30-00.ADX" };

        // Only the names in the chosen list are copied; the other download stays on the stick
        // alone.
        Assert.True(mUsb.CopyUSBDownloadFilesToPC(stick, chosen, CANDriver.DownloadedFolderPath));
        Assert.Equal(new[] { "2024_03_05_14-30-00.ADX" }, Names(CANDriver.DownloadedFolderPath));
        Assert.Equal("first", File.ReadAllText(Path.Combine(CANDriver.DownloadedFolderPath, "2024_03_05_14-30-00.ADX")));
        // Copying to the PC leaves the stick's DOWNLOAD folder unchanged.
        Assert.Equal(2, mUsb.CreateDeviceInfo(mDrive).NumberOfExtractions);

        File.WriteAllText(OnStick("DOWNLOAD", "2024_03_05_14-30-00.ADX"), "again");
        // A file with the same name already exists on the PC, so the copy must not overwrite it.
        // It gets a new name with "_", eight digits, "T" and six digits added before the
        // extension.
        Assert.True(mUsb.CopyUSBDownloadFilesToPC(stick, chosen, CANDriver.DownloadedFolderPath));
        var copies = Names(CANDriver.DownloadedFolderPath);
        Assert.Equal(2, copies.Length);
        Assert.Equal("first", File.ReadAllText(Path.Combine(CANDriver.DownloadedFolderPath, "2024_03_05_14-30-00.ADX")));
        string second = copies.Single(x => x != "2024_03_05_14-30-00.ADX");
        Assert.Matches(@"^2024_03_05_14-30-00_\d{8}T\d{6}\.ADX$", second);
        Assert.Equal("again", File.ReadAllText(Path.Combine(CANDriver.DownloadedFolderPath, second)));
    }

    [Fact]
    public void CheckedDownloadsAreMovedToTheStickArchive()
    {
        WriteFile(OnStick("DOWNLOAD", "2024_03_05_14-30-00.ADX"), "first");
        WriteFile(OnStick("DOWNLOAD", "2024_03_06_08-00-00.ADX"), "other");
        var stick = mUsb.CreateDeviceInfo(mDrive);

        // Only the chosen file moves to ARCHIVE/DOWNLOAD; the other file stays and is counted.
        Assert.True(mUsb.ArchiveExtractionData(stick, new List<string> { "2024_03_05_14-30-00.ADX" }, false));

        var after = mUsb.CreateDeviceInfo(mDrive);
        Assert.Equal(USBManager.WelveViaUSBType.ADXFilesExtraction, after.WelveViaUSBType);
        Assert.Equal(new[] { "2024_03_06_08-00-00.ADX" }, after.DownloadedFiles.Select(f => f.Name));
        Assert.Equal(1, after.NumberOfExtractions);
        Assert.Equal("first", File.ReadAllText(OnStick("ARCHIVE", "DOWNLOAD", "2024_03_05_14-30-00.ADX")));
    }

    [Fact]
    public void StickWithoutValidSecurityFilesIsRefused()
    {
        WriteFile(OnStick("CONFIG", "Unit7.cfg"), "cfg");

        // The result pairs a success flag with the message to show; with no security files
        // present, the missing-file message for the first file is expected.
        var missing = mUsb.ReadSecurityFilesFromUSB(OnStick());
        Assert.False(missing.Item1);
        Assert.Equal(MessageResource.READ1DATFileNotPresent, missing.Item2);

        File.WriteAllBytes(OnStick(USBManager.USB_SECURITY_FILE_1), Enumerable.Range(1, 20).Select(i => (byte)i).ToArray());
        File.WriteAllBytes(OnStick(USBManager.USB_SECURITY_FILE_2), new byte[24]);
        // Both files now exist, but the first one's content is rejected, so the result reports it
        // as corrupted and SecFile1Valid stays false.
        var corrupted = mUsb.ReadSecurityFilesFromUSB(OnStick());
        Assert.False(corrupted.Item1);
        Assert.Equal(MessageResource.READ1DATFileCorrupted, corrupted.Item2);
        Assert.False(mUsb.SecFile1Valid);
    }
}
