/*
 * Checks ControllerService against a simulated controller. Each test instance starts its own
 * simulated unit and sets values on it or writes through the service. It then reads them back
 * through ControllerService.GetInstance with the simulated channel, fetched anew on every call as
 * the controller pages do. The asserts pin down how raw controller values are turned into the
 * texts, units and numbers the pages show.
 */
using System.Collections.ObjectModel;
using CanDevice;
using Renritia.CANManager;
using Renritia.Common;
using VELNOLOR.Core.Models;
using VELNOLOR.Core.Services;
using Xunit;

namespace Core.Tests;

/// <summary>
/// ControllerService as the controller pages call it (GetInstance with the CAN channel on every
/// use), on the simulated controller.
/// </summary>
[Collection("Renritia.Common.Members")]
public class ControllerServiceTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so every test gets a freshly started unit to change.
    /// </summary>
    private readonly SimulatedController unit = SimulatedUnit.Start();
    /// <summary>
    /// A property rather than a field, so every use calls GetInstance again with the channel.
    /// </summary>
    private static ControllerService Service => ControllerService.GetInstance(SimulatedUnit.Channel);

    /// <summary>
    /// Builds parameters carrying only names; the service fills in their Value.
    /// </summary>
    private static List<Parameter> Named(params string[] names) => names.Select(n => new Parameter { Name = n }).ToList();

    [Fact]
    public void ModelInfoReadsBackWhatSetupSent()
    {
        // Version bytes come back as two-digit dotted text: 12, 3, 4 gives "12.03.04", for both
        // SoftwareVersion and CCUMainSWVersion.
        unit.Main.Version = new byte[] { 12, 3, 4 };
        unit.CcuIo.Version = new byte[] { 5, 6, 7 };
        // The test expects this HardwareConfig to report ISNEWCCUBOARD as true.
        unit.CcuIo.HardwareConfig = 2;
        unit.VelnolorIo.Version = new byte[] { 8, 9, 10 };
        unit.Clock = new DateTime(2024, 3, 5, 14, 0, 0);

        // Sending MappingID 2 must read back as model number "A-SKY" and also set
        // Utilities.currentModelNumber.
        Service.SetModelInfoToController(new ModelInfo { MappingID = 2, UnitSerialNumber = "NEWUNIT0001", TractorSerialNumber = "NEWTRK0001" });
        var info = Service.GetModelInfoFromController(true);

        Assert.Equal((2, "A-SKY", "NEWUNIT0001", "NEWTRK0001"), (info.MappingID, info.UnitModelNumber, info.UnitSerialNumber, info.TractorSerialNumber));
        Assert.Equal(("12.03.04", "12.03.04", "05.06.07", "08.09.10", true),
            (info.SoftwareVersion, info.CCUMainSWVersion, info.CCUIOSWVersion, info.APUIOSWVersion, info.ISNEWCCUBOARD));
        Assert.Equal(("VEL000000001", "CCU000000001"), (info.VELNOLORModuleSerialNumber, info.CCUModuleSerialNumber));
        // The clock read back may be up to three seconds behind the clock set on the unit, but not
        // ahead of it.
        Assert.InRange(info.ControllerDateTime, unit.Clock.AddSeconds(-3), unit.Clock);
        Assert.Equal("A-SKY", Utilities.currentModelNumber);
    }

    [Fact]
    public void StatusValuesComeFromTheController()
    {
        unit.CabinTemperature = 21.4f;
        unit.OrderedFanSpeed = 3;
        unit.RunStopSwitchOn = true;
        unit.ControlMode = CANEnums.CAN_CONTROL_MODE.TEMP_MODE_COOL;
        unit.FanSpeed = 2;
        unit.HourMeters[0] = 185;
        unit.RunMode = (byte)RunMode.ComfortMonitor;

        // The readings are whole degrees: 21.4 °C reads as 21.0, and in Fahrenheit 21.4 × 1.8 + 32
        // = 70.52 reads as 70.0.
        Assert.Equal((21.0, 70.0), (Service.ReadCabAmbient(true), Service.ReadCabAmbient(false)));
        Assert.Equal(Tuple.Create("3", "On", "Cooling"), Service.ReadRunStopSwitchOrderedFan());
        // The first hour meter holds 185 here, read back as "3" engine hours (185 / 60 = 3.08).
        Assert.Equal(("2", "3", RunMode.ComfortMonitor), (Service.ReadFanSpeed(), Service.ReadEngineHours(), Service.ReadRunMode()));
    }

    [Fact]
    public void SetpointWrittenReadsBack()
    {
        // A return of 0 is what the test expects from a successful write; 21.5 °C then reads as
        // 71.0 °F (70.7 rounded).
        Assert.Equal(0, Service.WriteSetpoint(21.5));

        Assert.Equal((21.5, 71.0), (Service.ReadSetPoint(true), Service.ReadSetPoint(false)));
    }

    [Fact]
    public void ConfigurationParametersFillInWhatWasSent()
    {
        Service.SetConfig_FunctionalParamValuesToController(new Dictionary<string, string>
        {
            { "MINIMUM_SETPOINT", "17.5" }, { "TEMPERATURE_UNITS", "1" }, { "LOGGING_INTERVAL", "15" }, { "DPF_INSTALLED", "1" },
        });
        var parameters = Named("MINIMUM_SETPOINT", "TEMPERATURE_UNITS", "LOGGING_INTERVAL", "DPF_INSTALLED", "FFH_INSTALLED", "NOT_A_PARAMETER");
        // The unknown name keeps its pre-set Value, and FFH_INSTALLED, never sent, reads as "0".
        parameters[^1].Value = "kept";

        Service.GetConfig_FunctionalParamValuesFromController(parameters);

        Assert.Equal(new[] { "17.5", "1", "15", "1", "0", "kept" }, parameters.Select(p => p.Value));
    }

    [Fact]
    public void HourMetersReadBackInHoursAndMinutes()
    {
        var meters = Service.ReadHourMeters();
        // The setup page folds edited hours and minutes back into Value only for Minute meters.
        Assert.All(meters, m => Assert.Equal(ParameterUnitType.Minute, m.UnitType));
        // Value is in minutes: 1501 is 25 h 1 min and 90 is 1 h 30 min, as the HourValue and
        // MinuteValue asserts below check.
        meters.Single(m => m.Name == "ENGINE_HOURS").Value = "1501";
        meters.Single(m => m.Name == "COMPRESSOR_HOURS").Value = "90";

        Service.SetHourMeters(meters);
        meters = Service.ReadHourMeters();

        Assert.Equal(new[] { "1501", "0", "0", "0", "90", "0" }, meters.Select(m => m.Value));
        Assert.Equal(("25", "1", "1", "30"), (meters[0].HourValue, meters[0].MinuteValue, meters[4].HourValue, meters[4].MinuteValue));
    }

    [Fact]
    public void FfhAndEngineBlockFlagsAreWrittenSeparately()
    {
        Service.WriteFFHInstalled(true);
        Service.WriteTractorEngineBlockInstalled(true);
        Assert.True(Service.ReadFFHInstalled() && Service.ReadTractorEngineBlockInstalled());

        Service.WriteFFHInstalled(false);
        // Clearing the FFH flag leaves the engine block flag set, so each flag is stored on its
        // own.
        Assert.Equal((false, true), (Service.ReadFFHInstalled(), Service.ReadTractorEngineBlockInstalled()));
    }

    [Fact]
    public void AnalogDigitalValuesAreFilledInEachFromItsOwnFrame()
    {
        unit.SetParameter(0, 0x02, 0x0A, 13.8f);
        unit.SetParameter(0, 0x01, 0x07, (byte)1);
        unit.AmbientTemperature = 30.25f;
        unit.CabinTemperature = 19.5f;
        unit.OrderedFanSpeed = 3;
        unit.RunStopSwitchOn = true;
        unit.CabinAirHeaterOn = true;
        var parameters = Named("BATTERY_VOLTAGE", "COMPRESSOR", "AMBIENT_TEMP", "CAB_TEMP", "ORDERED_FAN_SPEED", "RUN_STOP_SWITCH", "CAH_AIR_HEATER");

        Service.GetAnalog_DigitalParamValuesFromController(parameters);

        // Formats differ by parameter: 13.8 reads as "13.8", 30.25 as "30.25" and 19.5 as "19.50",
        // while the switch and heater flags read as "On".
        Assert.Equal(new[] { "13.8", "1", "30.25", "19.50", "3", "On", "On" }, parameters.Select(p => p.Value));
    }

    [Fact]
    public void OfflineControllerIsNotConnectedAndHasNoModelInfo()
    {
        // With the unit offline, the connection check is false and the model info read returns
        // null.
        unit.Online = false;

        Assert.False(Service.IsConnectedToController());
        Assert.Null(Service.GetModelInfoFromController(false));
    }
}
