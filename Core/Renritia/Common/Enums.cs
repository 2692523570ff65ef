namespace Renritia.Common
{
    /// <summary>
    /// Values are numbered implicitly from 0, so inserting or reordering members changes every
    /// later member's numeric value.
    /// </summary>
    public enum ParameterType
    {
        Monitor_HVAC,
        Monitor_PowerUnit,
        Monitor_DPF,
        Monitor_DiagnosticCode,
        Monitor_CAH,
        Monitor_All,
        Configurations_Config,
        Configurations_Functional,
        Configurations_All,
        HVAC,
        PowerUnit,
        DPF,
        CAH,
        Configuration,
        Functional,
        ANALOG_DIGITAL,
        DEFAULTS,

        // The same groups under the other names that the code and the model defaults use.
        Config = Configuration, OTHER = Configuration,
        PU = PowerUnit, FUNCTIONAL_LOCKOUT = Functional
    }

    /// <summary>
    /// Numbered implicitly from 0 (None is 0, Watt is 15). Add new units at the end so existing
    /// numbers keep their meaning.
    /// </summary>
    public enum ParameterUnitType
    {
        None,
        Temperature,
        Pressure,
        Voltage,
        Switch,
        Other,
        Hours,
        Float_Delta_Temp,
        Float_Range_Temp,
        Float_Temp,
        Float_Delta_Temp_Special,
        Float_Temp_Special,
        Float_Temp_Setpoint_Special,
        Int32_Off_Time_Special,
        Frequency,
        Watt,
        /// <summary>Minutes (" Hours" for "Auto Temp Start Duration").</summary>
        Time,
        /// <summary>Every unit (a filter value).</summary>
        All,

        // The same units under the names the other parts use.
        Empty = None, Undef = None, Undefined = None, NoUnit = None,
        Celcius = Temperature, Celsius = Temperature, TEMP = Temperature, TEMPERATURE = Temperature,
        PSI = Pressure, Psi = Pressure, PRESSURE = Pressure,
        Volt = Voltage, VOLTAGE = Voltage,
        Boolean = Switch, BOOLEAN = Switch,
        OTHER = Other,
        Hour = Hours, HOURS = Hours,
        Hertz = Frequency, HZ = Frequency,
        Power = Watt, KiloWatt = Watt, WATT = Watt,
        Minute = Hours // the hour meters, which the setup page edits as hours and minutes and sends as minutes
    }
}
