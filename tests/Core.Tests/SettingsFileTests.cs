/*
 * Writes settings files through SettingsAdapter from the configuration and functional definitions
 * that ConfiurationService gives for a model. It reads them back and checks that files which
 * aren't valid settings files are refused. The constructor redirects Members.AppDataFolder to a
 * per-test temporary folder and sets Utilities.WelveViaVersion before any adapter is created;
 * Dispose deletes the folder.
 */
using Renritia.Common;
using VELNOLOR.Core.Models;
using VELNOLOR.Core.Services;
using VELNOLOR.DataLink;
using Xunit;

namespace Core.Tests
{
    public class SettingsFileTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "cfgtest" + Guid.NewGuid().ToString("N"));

        public SettingsFileTests()
        {
            Directory.CreateDirectory(folder);
            Members.AppDataFolder = folder;
            Utilities.WelveViaVersion = "01.07.00.1000 ";
        }

        public void Dispose() => Directory.Delete(folder, true);

        // The configuration and functional definitions of a model, as the Configurations page loads them.
        private static async Task<List<Parameter>> Definitions(int mappingId)
        {
            var service = new ConfiurationService();
            // Configuration definitions come first, then functional ones, as one list.
            return (await service.GetConfigurationParameters(mappingId)).Concat(await service.GetFunctionalParameters(mappingId)).ToList();
        }

        private string WriteFile(string name, List<Parameter> parameters)
        {
            string path = Path.Combine(folder, name);
            // The mapping id passed here as 1 is what ReadMappingIdFromFile later returns as "1";
            // WriteSetup must report success.
            Assert.True(new SettingsAdapter { ModelNumber = "A-STA" }.Setup.WriteSetup(path, "A-STA", 1, parameters));
            return path;
        }

        [Fact]
        public async Task WrittenSettingsReadBackWithTheirMappingIdAndValues()
        {
            var parameters = await Definitions(1);
            // The chosen values cover a decimal, zero, a small integer, a negative decimal and a
            // half step, so sign and fraction handling are both exercised.
            parameters.Single(p => p.Name == "VOLTAGE_FOR_SS_RESTART").Value = "12.6";
            parameters.Single(p => p.Name == "ENGINE_OIL_PRESS_SHUTDOWN").Value = "0";
            parameters.Single(p => p.Name == "TEMPERATURE_UNITS").Value = "1";
            parameters.Single(p => p.Name == "ENG_COOL_OVERRIDE").Value = "-7.5";
            parameters.Single(p => p.Name == "MINIMUM_SETPOINT").Value = "19.5";
            // The lockout byte the page saves with TEMPERATURE_UNITS locked (bit 1 of group 1).
            parameters.Single(p => p.Name == "FUNC_PARAM_LOCKOUT1").Value = "2";
            string path = WriteFile("unit.cfg", parameters);

            var adapter = new SettingsAdapter { FileName = path };
            Assert.Equal("1", adapter.ReadMappingIdFromFile());
            // Fresh definitions are passed in, so every value read back must come from the file
            // and not from the edited list.
            var read = adapter.Setup.LoadEntireSettingFile(await Definitions(1));

            // Numbers compare as numbers: "30.0" reads back as "30".
            static string Number(string value) => value == null ? null : float.Parse(value).ToString();
            foreach (var written in parameters)
                Assert.Equal((written.Name, Number(written.Value)), (written.Name, Number(read.Single(p => p.Name == written.Name).Value)));
        }

        [Fact]
        public async Task ConfigurationAndFunctionalGroupsHoldTheModelSettings()
        {
            var service = new ConfiurationService();
            var configuration = (await service.GetConfigurationParameters(0)).Select(p => p.Name).ToList();
            var functional = (await service.GetFunctionalParameters(0)).Select(p => p.Name).ToList();

            Assert.Contains("MINIMUM_SETPOINT", configuration);
            Assert.Contains("COMPRESSOR_ALARM_SHUTDOWN", configuration);
            Assert.Contains("CONTROL_PROBE", functional);
            Assert.Contains("FUNC_PARAM_LOCKOUT4", functional);
            // An empty intersection means no setting belongs to both groups.
            Assert.Empty(configuration.Intersect(functional));
        }

        [Theory]
        [InlineData("text")]
        [InlineData("short")]
        [InlineData("maintenance tag")]
        [InlineData("all 0xFF")]
        [InlineData("offsets past the end")]
        public async Task FileThatIsNotASettingsFileIsRefused(string fault)
        {
            string path = Path.Combine(folder, "bad.cfg");
            if (fault == "text")
                File.WriteAllText(path, string.Concat(Enumerable.Repeat("This is a plain text file, not settings. ", 20)));
            else if (fault == "short")
                File.WriteAllBytes(path, new byte[20]);
            else if (fault == "all 0xFF")
                File.WriteAllBytes(path, Enumerable.Repeat((byte)0xFF, 256).ToArray());
            else
            {
                byte[] bytes = File.ReadAllBytes(WriteFile("unit.cfg", await Definitions(1)));
                // The Int32 stored at byte 46 is taken as the offset of the maintenance tag. XOR
                // with 0xFF flips every bit of the byte at that offset.
                int maintenanceOffset = BitConverter.ToInt32(bytes, 46);
                if (fault == "maintenance tag")
                    bytes[maintenanceOffset] ^= 0xFF;
                else
                    foreach (int field in new[] { 38, 46, 54 })
                        BitConverter.GetBytes(int.MaxValue).CopyTo(bytes, field);
                File.WriteAllBytes(path, bytes);
            }

            var adapter = new SettingsAdapter { FileName = path };
            // A refused file leaves Setup null, and ReadMappingIdFromFile gives nothing that
            // parses as an integer.
            Assert.Null(adapter.Setup);
            Assert.False(int.TryParse(adapter.ReadMappingIdFromFile(), out _));
        }
    }
}
