/*
 * Checks how the program's settings persist in its ini file. Each test points
 * Members.AppDataFolder at its own new temp folder and resets the global units and demo flag. It
 * then saves with IniFileHandler.SaveIniFile, overwrites the globals and loads again to see which
 * values come back. The constructor and Dispose both reset the globals and clear
 * Utilities.glIniFileObj, so no test starts from another's loaded file. Dispose also restores the
 * real folder and deletes the temp one. The last test uses the same folder to check how
 * DashboardService lists download and configuration files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Renritia.Common;
using VELNOLOR.Core.Services;
using Xunit;
using static Renritia.Common.Enumerations;

namespace Core.Tests
{
    public class AppSettingsTests : IDisposable
    {
        /// <summary>
        /// Members.AppDataFolder is global, so the real value is kept here for Dispose to put back.
        /// </summary>
        private readonly string _savedFolder = Members.AppDataFolder;
        /// <summary>
        /// xUnit builds a new instance for each test, so the Guid gives every test a folder no
        /// other test has touched.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "AppSettingsTests_" + Guid.NewGuid().ToString("N"));

        public AppSettingsTests()
        {
            Members.AppDataFolder = _folder;
            SetSettings(Temperature.CELSIUS, Pressure.PSIG, Date.MMDDYYYY, false);
            // Dropping the loaded file object makes each test's first save or load start with
            // nothing cached.
            Utilities.glIniFileObj = null;
        }

        public void Dispose()
        {
            SetSettings(Temperature.CELSIUS, Pressure.PSIG, Date.MMDDYYYY, false);
            Utilities.glIniFileObj = null;
            // Engineering mode is reset only here, because SetSettings does not touch it.
            Utilities.blnIsEngineeringMode = false;
            Members.AppDataFolder = _savedFolder;
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        private static void SetSettings(Temperature temperature, Pressure pressure, Date date, bool demo)
        {
            Members.TemperatureUnit = temperature;
            Members.PressureUnit = pressure;
            Members.DateUnit = date;
            Utilities.glblnAppInDemoMode = demo;
        }

        [Fact]
        public void SavedSettingsLoadBackAtStart()
        {
            // Settings Save, as SettingsViewModel calls it.
            SetSettings(Temperature.FAHRENHEIT, Pressure.BARS, Date.DDMMYYYY, true);
            // glIniFileObj is still null here and no extra keys are passed, yet the save must
            // create the file under the temp folder.
            IniFileHandler.SaveIniFile(Utilities.glIniFileObj, true, new List<string>().ToArray(), null, null);
            Assert.True(File.Exists(Path.Combine(_folder, IniFileHandler.IniFileName)));

            // Next start: the defaults, then the load ApplicationHostService does.
            SetSettings(Temperature.CELSIUS, Pressure.PSIG, Date.MMDDYYYY, false);
            // The returned object is kept in glIniFileObj, so the later saves build on what was
            // loaded.
            Utilities.glIniFileObj = IniFileHandler.LoadIniFile();

            Assert.Equal(Temperature.FAHRENHEIT, Members.TemperatureUnit);
            Assert.Equal(Pressure.BARS, Members.PressureUnit);
            Assert.Equal(Date.DDMMYYYY, Members.DateUnit);
            Assert.True(Utilities.glblnAppInDemoMode);

            // Engineering mode switched on (six clicks on the About header) is saved as it is.
            Utilities.blnIsEngineeringMode = true;
            // Only the EngineeringMode key is passed, with the value "True".
            IniFileHandler.SaveIniFile(Utilities.glIniFileObj, false, new[] { IniFileHandler.EngineeringMode }, new[] { bool.TrueString }, null);

            // Switching demo mode off is saved too, and that Settings save keeps engineering mode.
            Utilities.glblnAppInDemoMode = false;
            IniFileHandler.SaveIniFile(Utilities.glIniFileObj, true, new string[0], null, null);
            // Both flags are set to the opposite of the saved values before loading, so the
            // asserts prove the values came from the file.
            Utilities.glblnAppInDemoMode = true;
            Utilities.blnIsEngineeringMode = false;
            IniFileHandler.LoadIniFile();
            Assert.False(Utilities.glblnAppInDemoMode);
            Assert.True(Utilities.blnIsEngineeringMode);
        }

        [Fact]
        public void MissingFileOrUnknownValueKeepsCurrentSettings_AndOtherEntriesSurviveSave()
        {
            SetSettings(Temperature.FAHRENHEIT, Pressure.BARS, Date.DDMMYYYY, true);
            // The temp folder does not exist yet, so this load finds no file and must leave the
            // Fahrenheit, bars and demo settings as they are.
            IniFileHandler.LoadIniFile();
            Assert.Equal(Temperature.FAHRENHEIT, Members.TemperatureUnit);
            Assert.True(Utilities.glblnAppInDemoMode);

            // File.WriteAllLines does not create folders, so the folder is made first.
            Directory.CreateDirectory(_folder);
            // The test expects the Temperature and Pressure values here to be ignored and the Date
            // value to be read. CANChannel is a key the settings do not use.
            File.WriteAllLines(IniFileHandler.IniFilePath, new[] { "[ApplicationSettings]", "Temperature=Kelvin", "Pressure=7", "Date=DDMMYYYY", "CANChannel=PCAN_USB" });
            // Date is set to MMDDYYYY, so the DDMMYYYY asserted below can only have come from the
            // file.
            SetSettings(Temperature.FAHRENHEIT, Pressure.BARS, Date.MMDDYYYY, false);
            Utilities.glIniFileObj = IniFileHandler.LoadIniFile();
            Assert.Equal(Temperature.FAHRENHEIT, Members.TemperatureUnit);
            Assert.Equal(Pressure.BARS, Members.PressureUnit);
            Assert.Equal(Date.DDMMYYYY, Members.DateUnit);

            // The save must add Region=EMEA, keep the unrelated CANChannel line and rewrite
            // Temperature in place rather than add a second line.
            IniFileHandler.SaveIniFile(Utilities.glIniFileObj, true, new[] { "Region" }, new[] { "EMEA" }, null);
            var lines = File.ReadAllLines(IniFileHandler.IniFilePath);
            Assert.Contains("CANChannel=PCAN_USB", lines);
            Assert.Contains("Region=EMEA", lines);
            Assert.Single(lines, line => line.StartsWith("Temperature="));
        }

        [Fact]
        public async System.Threading.Tasks.Task DashboardListsDownloadsAndConfigurationsNewestFirst()
        {
            var service = new DashboardService();
            // No Download folder exists yet, so the list must be empty rather than an error.
            Assert.Empty(await service.GetRecentDownloadsAsync(null));

            var download = Directory.CreateDirectory(Path.Combine(_folder, "Download")).FullName;
            var settings = Directory.CreateDirectory(Path.Combine(_folder, "Settings")).FullName;
            WriteFile(download, "old.adx", new DateTime(2024, 1, 10, 8, 0, 0));
            WriteFile(download, "new.adx", new DateTime(2024, 3, 5, 9, 30, 0));
            WriteFile(download, "mid.ADX", new DateTime(2024, 2, 1, 12, 0, 0));
            // new.aax has the same time as new.adx but a different extension, so it must be left
            // out of the downloads.
            WriteFile(download, "new.aax", new DateTime(2024, 3, 5, 9, 30, 0));
            WriteFile(settings, "unit.cfg", new DateTime(2024, 2, 2, 0, 0, 0));

            var all = (await service.GetRecentDownloadsAsync(null)).ToList();
            // Traced: new.aax is dropped, mid.ADX counts despite its capital extension, and the
            // three files are ordered by write time from 5 March down to 10 January.
            Assert.Equal(new[] { "new.adx", "mid.ADX", "old.adx" }, all.Select(f => f.FileName));
            Assert.All(all, f => Assert.Equal(VELNOLOR.Core.Models.FileType.ADX, f.FileType));
            Assert.Equal(new DateTime(2024, 3, 5, 9, 30, 0), all[0].Date);

            // A filter date keeps the files written on or after that day.
            var since = await service.GetRecentDownloadsAsync(new DateTime(2024, 2, 1, 18, 0, 0));
            Assert.Equal(new[] { "new.adx", "mid.ADX" }, since.Select(f => f.FileName));

            var configs = (await service.GetRecentConfigurationsAsync(null)).ToList();
            Assert.Equal("unit.cfg", Assert.Single(configs).FileName);
            Assert.Equal(VELNOLOR.Core.Models.FileType.CFG, configs[0].FileType);
        }

        private static void WriteFile(string folder, string name, DateTime written)
        {
            var path = Path.Combine(folder, name);
            File.WriteAllText(path, "x");
            // The last write time set here is what the test expects back as Date and what the
            // newest-first order follows.
            File.SetLastWriteTime(path, written);
        }
    }
}
